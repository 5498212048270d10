/*
 * Clicking this area fires OnUse, which makes InventoryController drop the selection, redraw the
 * items and save.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace Abandoned.Items
{
	public class DropZone: MonoBehaviour, IPointerClickHandler
	{
		[Inject] private InventorySignal.OnUse _onUse;

		public void OnPointerClick(PointerEventData eventData)
		{
			_onUse.Fire();
		}
	}
}
