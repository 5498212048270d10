/*
 * Relays Unity's click, drag and drop events on this UI object to one DragAndDropSignals receiver,
 * passing only the pointer's screen position. Until Listen has been given a receiver, each event
 * is ignored, and Listen(null) turns forwarding off again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Abandoned.Items
{
	// Hands the pointer events of the item's UI object to the DragAndDropSignals callbacks.
	public class DragAndDrop : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
	{
		private DragAndDropSignals _signals;

		/// <summary>
		/// Replaces any earlier receiver, so only the last one set gets events.
		/// </summary>
		public void Listen(DragAndDropSignals signals)
		{
			_signals = signals;
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (_signals != null) _signals.OnClick(eventData.position);
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			if (_signals != null) _signals.OnStartDrag(eventData.position);
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (_signals != null) _signals.OnDrag(eventData.position);
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			if (_signals != null) _signals.OnStopDrag(eventData.position);
		}

		public void OnDrop(PointerEventData eventData)
		{
			if (_signals != null) _signals.OnDrop(eventData.position);
		}
	}
}
