/*
 * One inventory slot holding an item type and a quantity, counted as empty while the type is
 * Item.None. Its private fields are serialized by Unity alongside the public flags.
 */
using System;
using UnityEngine;

namespace Abandoned.Items
{
	[Serializable]
	public class Cell
	{
		[SerializeField] private ItemType _thing = Item.None;
		[SerializeField] private int _quantity;

		public bool Selected;
		public bool IsKey;

		public Cell()
		{
		}

		public Cell(bool isKey)
		{
			IsKey = isKey;
		}

		public ItemType Thing { get { return _thing; } }
		public int Quantity { get { return _quantity; } }

		public void Put(ItemType item, int count = 1)
		{
			// Put sets the type and then adds count to the current quantity through Add, which
			// rejects counts below 1.
			_thing = item;
			Add(count);
		}

		public bool Contains(ItemType thing)
		{
			return Thing.Is(thing);
		}

		public bool IsEmpty()
		{
			return Contains(Item.None);
		}

		public void Add(int count = 1)
		{
			if (count < 1)
				throw new Exception("Count can't be smaller than 1");
			
			_quantity += count;
		}

		public void Remove(int count)
		{
			// The sign is dropped, so Remove(-2) takes two just as Remove(2) does. Reaching
			// exactly 0 resets the cell to Item.None and clears Selected.
			count = Mathf.Abs(count);

			_quantity -= count;

			if (_quantity == 0)
			{
				Reset();
			}
			else if (_quantity < 0)
			{
				throw new Exception(string.Format("Not enough of items" + Quantity + "/" + count));
			}
		}

		public void Reset()
		{
			_thing = Item.None;
			_quantity = 0;
			Selected = false;
		}
	}
}
