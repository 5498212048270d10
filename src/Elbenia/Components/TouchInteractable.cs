using UnityEngine.EventSystems;

namespace Elbenia.Components
{
    /// <summary>
    /// Pressed while the pointer is down on this object.
    /// </summary>
    public class TouchInteractable : Interactable, IPointerDownHandler, IPointerUpHandler
    {
        public void OnPointerDown(PointerEventData eventData)
        {
            Set(true);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            Set(false);
        }
    }
}
