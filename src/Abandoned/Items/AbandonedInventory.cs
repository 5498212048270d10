/*
 * Implements IInventory over the cells of InventoryDataBase, using ItemDataBase for per-item
 * rules. Those rules cover stacking into a cell that already holds the type, fixed pouch cells for
 * key items, items that are not used up, and combination recipes. Selection is a flag on the
 * cells, and Selected reports the first flagged one.
 */
using System;
using Abandoned.Items;
using FenleZo;
using UnityEngine;
using Zenject;

namespace Abandoned.Items
{
	public class AbandonedInventory : IInventory
	{
		private readonly InventoryDataBase _db;

		private readonly ItemDataBase _items;

		[Inject]
		public AbandonedInventory(InventoryDataBase db, ItemDataBase items)
		{
			_db = db;
			_items = items;
		}

		public ItemType Selected
		{
			get
			{
				var cell = _db.Selected;
				// No flagged cell means nothing is held, which is reported as Item.None.
				return cell == null ? Item.None : cell.Thing;
			}
		}

		public bool Put(ItemType value)
		{
			if (value.Is(Item.None))
				return false;

			// Stacking is checked over all cells, pouch cells included, before any new cell is
			// taken.
			for (int i = 0, l = _db.Length; i < l; i++)
			{
				if (_db.Cells[i].Contains(value))
				{
					_db.Cells[i].Add(1);
					return true;
				}
			}

			// A key item goes to pouch cell Size plus the number left after removing "key" from
			// its uid. With Size 8, "key3" lands in cell 11. int.Parse throws if the rest is not a
			// number.
			if (_items.Get(value).key)
			{
				_db.Cells[_db.Size + int.Parse(value.Uid.Replace("key", string.Empty))].Put(value, 1);
				return true;
			}

			// Ordinary items only take regular cells; the pouch cells stay for their keys.
			for (int i = 0, l = _db.Size; i < l; i++)
			{
				if (_db.Cells[i].IsEmpty())
				{
					_db.Cells[i].Put(value, 1);
					return true;
				}
			}

			// Returns false when every regular cell is taken; the item is dropped.
			return false;
		}

		public void Select(ItemType value)
		{
			// Flags every cell holding the type and clears all others. None skips the loop, leaves
			// the flags as they were, and throws just as an absent type does.
			var found = false;

			if (!value.Is(Item.None))
			{
				for (int i = 0, l = _db.Length; i < l; i++)
				{
					if (_db.Cells[i].Contains(value))
					{
						_db.Cells[i].Selected = true;
						found = true;
					}
					else
					{
						_db.Cells[i].Selected = false;
					}
				}
			}

			if (!found)
				throw new Exception(string.Format("No item of \"{0}\" kind in inventory!", value.ToString()));
		}

		public int Count(ItemType value)
		{
			if (!value.Is(Item.None))
			{
				for (int i = 0, l = _db.Length; i < l; i++)
				{
					if (_db.Cells[i].Contains(value))
						return _db.Cells[i].Quantity;
				}
			}

			return 0;
		}

		public void Remove(ItemType value, bool forceRemove = false)
		{
			if (!value.Is(Item.None))
			{
				for (int i = 0, l = _db.Length; i < l; i++)
				{
					if (_db.Cells[i].Contains(value))
					{
						// Infinite items keep their quantity unless forceRemove is set, and either
						// way the selection is cleared. None or an absent type throws.
						if (!_items.Get(value).Infinite || forceRemove)
							_db.Cells[i].Remove(1);

						Deselect();
						return;
					}
				}
			}

			throw new Exception(string.Format("No item of \"{0}\" kind in inventory!", value.ToString()));
		}

		public bool Contains(ItemType value)
		{
			if (value.Is(Item.None))
				return false;

			for (int i = 0, l = _db.Length; i < l; i++)
			{
				if (_db.Cells[i].Contains(value))
					return true;
			}

			return false;
		}

		public void Clear()
		{
			_db.Clear();
		}

		public void Deselect()
		{
			var cell = _db.Selected;
			if (cell != null)
				cell.Selected = false;
		}

		public bool Combine(ItemType a, ItemType b)
		{
			if (a.Is(Item.None) || b.Is(Item.None))
				return false;

			var result = _items.Combine(a, b);
			if (result.Is(Item.None))
				return false;

			// Both inputs are removed before the result is put, so a cell emptied by the removal
			// can receive it. Either Remove throws if that input is missing.
			Remove(a);
			Remove(b);
			Put(result);
			return true;
		}
	}
}
