/*
 * List-backed IInventory that logs each call through D.Log and has no cells or quantities. Put
 * appends one entry per item, so Count counts duplicates and Remove takes the first equal entry.
 * Select ignores types it lacks instead of throwing, Remove leaves the selection as it is, and
 * Combine always fails.
 */
using System;
using System.Collections.Generic;
using Abandoned.Items;
using UnityEngine;

namespace Abandoned.Items
{
	public class MockInventory : IInventory
	{
		private readonly List<ItemType> _db;
		private ItemType _selected;

		public MockInventory()
		{
			_db = new List<ItemType>();
			_selected = Item.None;
		}

		private static void Trace(string message)
		{
			D.Log("Inventory: " + message);
		}

		public int Count(ItemType uid)
		{
			Trace("Count of " + uid);
			return _db.FindAll(x => x.Is(uid)).Count;
		}

		public void Remove(ItemType uid, bool forceRemove = false)
		{
			Trace("Remove " + uid);
			_db.Remove(uid);
		}

		public void Select(ItemType uid)
		{
			Trace("Select " + uid);
			if (Contains(uid))
				_selected = uid;
		}

		public bool Contains(ItemType uid)
		{
			Trace("Contains " + uid);
			// IndexOf and Remove use the struct's default equality, which compares the uid field.
			return _db.IndexOf(uid) != -1;
		}

		public void Clear()
		{
			Trace("Clear");
			_db.Clear();
		}

		public bool Put(ItemType uid)
		{
			// None is refused before logging, so ignored puts leave no trace.
			if (Item.None.Is(uid))
				return false;
			
			Trace("Put " + uid);
			_db.Add(uid);
			return true;
		}

		public void Deselect()
		{
			Trace("Deselect");
			_selected = Item.None;
		}

		public ItemType Selected
		{
			get
			{
				Trace("Return selected");
				return _selected;
			}
		}

		public bool Combine(ItemType a, ItemType b)
		{
			return false;
		}
	}
}
