using UnityEngine.EventSystems;

namespace Abandoned.Cola
{
	// 1 while pressed, 0 once released.
	public class Button : AbstractValue, IPointerDownHandler, IPointerUpHandler
	{
		private double _value;

		public override double Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			_value = 1;
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			_value = 0;
		}
	}
}
