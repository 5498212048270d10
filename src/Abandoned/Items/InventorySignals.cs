/*
 * Declares the inventory's Zenject signals, bound in InventoryInstaller.InstallSignals. It also
 * declares a holder for the five drag-and-drop callbacks that ItemController passes to its view.
 * OnPickUp carries the picked item type and a Vector3 position, while the others carry nothing.
 */
using System;
using Zenject;

namespace Abandoned.Items
{
	public class DragAndDropSignals
	{
		public readonly Action<UnityEngine.Vector2> OnStartDrag;
		public readonly Action<UnityEngine.Vector2> OnStopDrag;
		public readonly Action<UnityEngine.Vector2> OnClick;
		public readonly Action<UnityEngine.Vector2> OnDrag;
		public readonly Action<UnityEngine.Vector2> OnDrop;
		
		public DragAndDropSignals(
			Action<UnityEngine.Vector2> onStartDrag,
			Action<UnityEngine.Vector2> onStopDrag, 
			Action<UnityEngine.Vector2> onClick, 
			Action<UnityEngine.Vector2> onDrag,
			Action<UnityEngine.Vector2> onDrop)
		{
			OnStartDrag = onStartDrag;
			OnStopDrag = onStopDrag;
			OnClick = onClick;
			OnDrag = onDrag;
			OnDrop = onDrop;
		}
	}

	public static class InventorySignal
	{
		public class OnToggleClick : Signal<OnToggleClick> {}	
		public class OnPoachClick : Signal<OnPoachClick> {}	
		
		/// <summary>
		/// InventoryController passes the Vector3 to the picked item's view.
		/// </summary>
		public class OnPickUp : Signal<OnPickUp, ItemType, UnityEngine.Vector3> {}	
		
		public class OnUse : Signal<OnUse> {}	
	}
}
