/*
 * Builds and drives the inventory UI. Initialize asks InventoryDataBase to load saved cells, and
 * only when that callback arrives does it create one ItemController per cell, hook up the view
 * buttons and signals, and draw the initial state. Pick-up, use, panel toggle and pouch toggle
 * arrive as signals, and each handler changes selection or panel state and redraws every item.
 * Pick-up and use also save the database. ItemController calls back into Deselect, which shares
 * the same redraw.
 */
using System.Linq;
using Abandoned.Audio;
using FenleZo;
using FenleZo.Abandoned.Model.Managers;
using UnityEngine;
using Zenject;

namespace Abandoned.Items
{
	public class InventoryController : IInitializable, System.IDisposable
	{
		private ItemController[] _items;
		private readonly InventorySignal.OnToggleClick _onToggleClick;
		private readonly InventorySignal.OnPickUp _onPickUp;
		private readonly InventorySignal.OnUse _onUse;
		private readonly InventorySignal.OnPoachClick _onPoach;

		private readonly ItemController.Factory _factory;
		private readonly InventoryDataBase _db;
		public InventoryView _view;
		private readonly IInventory _inventory;
		private readonly InventoryInstaller.Settings _settings;

		[Inject]
		public InventoryController(InventoryDataBase db, 
			InventoryView view, 
			IInventory inventory, 
			InventoryInstaller.Settings settings, 
			ItemController.Factory factory,
			InventorySignal.OnToggleClick onToggleClick, 
			InventorySignal.OnPickUp onPickUp, 
			InventorySignal.OnUse onUse,
			InventorySignal.OnPoachClick onPoach)
		{
			_db = db;
			_view = view;
			_inventory = inventory;
			_settings = settings;

			_factory = factory;
			_onPickUp = onPickUp;
			_onToggleClick = onToggleClick;
			_onUse = onUse;
			_onPoach = onPoach;
		}
		
		public void Initialize()
		{
			// _items stays null until the load callback runs, and the signal handlers are attached
			// only there.
			_db.Load(InitializeFinished);
		}

		private void InitializeFinished()
		{
			_items = new ItemController[_db.Cells.Length];

			var poach = _view.transform.Find("Poach");
			var items = _view.transform.Find("Items");

			for (int i = 0, l = _db.Cells.Length; i < l; i++)
			{
				_items[i] = _factory.Create();
				// Pouch (key) cells are placed under the Poach object, and all others under Items.
				_items[i].Initialize(this, _db.Cells[i].IsKey ? poach : items, _db.Cells[i]);
			}

			// The view's buttons fire the toggle and pouch signals, and the handlers are attached
			// to those signals below.
			_view.Listen(_onToggleClick.Fire, _onPoach.Fire);
			_view.Init();

			_onPickUp.Listen(OnPickUp);
			_onUse.Listen(OnUse);
			_onToggleClick.Listen(OnToggle);
			_onPoach.Listen(OnPoach);

			// DESIGNER FIX
			InventoryView.IsInverseOrder = _view.isInverseOrder;
			// CellView.Deactivate reads the static IsInverseOrder set just above. Here the Items
			// container is reversed only when that flag is on.
			if (_view.isInverseOrder)
			{
				var container = items.transform.Find("Container");
				// Children are copied first because SetAsFirstSibling changes indices. Moving each
				// to the front in turn reverses the order: A,B,C stays A,B,C, then becomes B,A,C,
				// then C,B,A.
				var children = new Transform[container.childCount];
				for (int i = 0; i < children.Length; i++)
					children[i] = container.GetChild(i);

				for (int i = 0; i < children.Length; i++)
					children[i].SetAsFirstSibling();
			}

			{
				var container = poach.transform.Find("Container");
				// The pouch container is always reversed, provided it exists.
				if (container)
				{
					var children = new Transform[container.childCount];
					for (int i = 0; i < children.Length; i++)
						children[i] = container.GetChild(i);

					for (int i = 0; i < children.Length; i++)
						children[i].SetAsFirstSibling();
				}
			}

			Refresh();
		}

		public void Dispose()
		{

		}

		private void OnPickUp(ItemType item, Vector3 position)
		{
			// Clears any held item, then finds the cell now holding the picked item and passes the
			// pickup position to that item's view.
			_inventory.Deselect();
			FindItem(_db.Find(item)).Set(position);
			Refresh();
			AudioManager.Play(_settings.PickUp);
			_db.Save();
		}

		private void OnUse()
		{
			_inventory.Deselect();
			Refresh();
			
			_db.Save();
		}

		public void OnToggle()
		{
			AudioManager.Play(_settings.Use);

			if (Singleton<BlockInputManager>.Instance.IsBlocked)
				return;

			if (_view.IsOpen)
			{
				_view.Close();
				// Closing also clears the selection, so no item stays held in a hidden panel.
				Deselect();
			}
			else
			{
				_view.Open(false);
			}
		}

		private void OnPoach()
		{
			AudioManager.Play(_settings.Use);

			if (_view.IsPoach)
			{
				_view.ClosePoach();
			}
			else
			{
				_view.OpenPoach();
			}
		}

		private ItemController FindItem(Cell cell)
		{
			// Matches by item type, not by cell object, so the first controller showing that type
			// is returned.
			return _items.FirstOrDefault(t=> t.Is(cell));
		}

		private void Refresh()
		{
			// Every item refreshes before any repositions, so positions are worked out from fully
			// updated state.
			for (int i = 0, l = _items.Length; i < l; i++)
			{
				_items[i].Refresh();
			}

			for (int i = 0, l = _items.Length; i < l; i++)
			{
				_items[i].Reposition();
			}
		}

		public void Deselect()
		{
			_inventory.Deselect();
			Refresh();
		}
	}
}
