/*
 * Controls one inventory cell's item. The factory creates one per cell, and Initialize binds it to
 * its Cell and view and hands the view its own handlers as drag-and-drop callbacks. A click picks
 * the item up when nothing is held, and otherwise tries to combine it with the held item. A drag
 * picks it up, and a drop reported by its view tries the combine. _dragging marks the controller
 * holding the item, and Free ends that hold.
 */
using Abandoned.Audio;
using Abandoned.Controllers;
using FenleZo;
using FenleZo.Abandoned.Model.Managers;
using UnityEngine;
using Zenject;

namespace Abandoned.Items
{
	public class ItemController
	{
		public class Factory : Factory<ItemController> {}

		private InventoryController inventoryController;
		private Cell _cell;
		private bool _dragging;

		private readonly ItemAndCellView _itemAndCell;
		private readonly IInventory _inventory;
		private readonly InventoryInstaller.Settings _settings;
		private readonly InputController _inputController;
		private readonly InventorySignal.OnUse _onUse;


		public ItemController(
			ItemAndCellView itemAndCell, 
			IInventory inventory, 
			InventoryInstaller.Settings settings, 
			InputController inputController, 
			InventorySignal.OnUse onUse)
		{
			_itemAndCell = itemAndCell;
			_inventory = inventory;
			_settings = settings;
			_inputController = inputController;
			_onUse = onUse;
		}

		public void Initialize(InventoryController inventoryController, Transform transform, Cell cell)
		{
			this.inventoryController = inventoryController;
			_cell = cell;
			// OnDragging goes straight to the view, while the other four callbacks are this
			// controller's handlers.
			_itemAndCell.Initialize(transform, cell, new DragAndDropSignals(OnStartDrag, OnStopDrag, OnClick, _itemAndCell.OnDragging, OnDrop));
		}

		public bool Is(Cell cell)
		{
			return _cell.Thing.Is(cell.Thing);
		}

		public bool Is(ItemType thing)
		{
			return _cell.Thing.Is(thing);
		}

		public void Set(Vector2 position)
		{
			_itemAndCell.Set(position);
		}

		public void Refresh()
		{
			// A controller still dragging after its cell lost the selection, for example after
			// another item's click deselected everything, lets go here.
			if (_dragging && !_cell.Selected)
				Free();

			_itemAndCell.Refresh();
		}

		public void Reposition()
		{
			_itemAndCell.Reposition();
		}
		
		public void OnClick(Vector2 position)
		{
			if (Singleton<BlockInputManager>.Instance.IsBlocked)
				return;

			// A second click while this item is held is ignored.
			if (_dragging)
				return;
				
			if (_inventory.Selected.Is(Item.None))
			{
				AudioManager.Play(_settings.PickUp);
				_inventory.Select(_cell.Thing);
				_dragging = true;

				_itemAndCell.OnStartDragging();
			}
			else
			{
				// On success the OnUse signal makes InventoryController clear the selection,
				// redraw and save.
				if (_inventory.Combine(_cell.Thing, _inventory.Selected))
				{
					AudioManager.Play(_settings.Combine);
					_onUse.Fire();
				}
				else
				{
					AudioManager.Play(_settings.PickUp);
					
					// Deselect clears the selection and redraws every item, which frees the item
					// that was held. Free then resets this one before it is picked up.
					inventoryController.Deselect();
					Free();
					
					_inventory.Select(_cell.Thing);
					_dragging = true;

					_itemAndCell.OnStartDragging();
				}
			}
		}

		public void OnStartDrag(Vector2 position)
		{
			if (Singleton<BlockInputManager>.Instance.IsBlocked)
				return;

			// Lets go of an item held by a click before this one is taken.
			inventoryController.Deselect();
			_inventory.Select(_cell.Thing);
			_dragging = true;

			_itemAndCell.OnStartDragging();
		}
		
		public void OnDrop(Vector2 position)
		{
			// A failed combine plays the Use sound and keeps the selection; one that works fires OnUse, as a click's does.
			var combined = _inventory.Combine(_cell.Thing, _inventory.Selected);
			AudioManager.Play(combined ? _settings.Combine : _settings.Use);
			if (combined)
				_onUse.Fire();
		}

		public void OnStopDrag(Vector2 position)
		{
			// A drag that began while input was blocked never set _dragging, so stopping it does
			// nothing.
			if(_dragging)
				Free();
		}

		private void Free()
		{
			_inputController.Release(_itemAndCell);
			// _dragging is cleared before Refresh; otherwise Refresh would see a dragging,
			// unselected cell and call Free again.
			_dragging = false;
			
			_inventory.Deselect();
			_itemAndCell.OnEndDragging();
			
			Refresh();
			Reposition();
		}
	}
}
