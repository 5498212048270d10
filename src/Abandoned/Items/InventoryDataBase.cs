/*
 * Stores the inventory as one Cell array: Size regular cells followed by Keys pouch cells, so 8
 * and 8 give indices 0–7 and 8–15. Load asks SavesManager for saved data and, if any exists, takes
 * over its Cells array before calling back. Save hands this whole object to SavesManager.
 */
using System;
using System.Linq;
using FenleZo;
using FenleZo.Abandoned.Model.Managers;
using UnityEngine;

namespace Abandoned.Items
{
	[Serializable]
	public class InventoryDataBase
	{
		public Cell[] Cells;
		public readonly int Size;
		public readonly int Keys;

		[Serializable]
		public class Settings
        {
            public int Keys = 8;
            public int Items = 8;
        }

	    private Action LoadCallback;

		public InventoryDataBase(Settings settings)
		{
			Size = settings.Items;
			Keys = settings.Keys;

			Cells = new Cell[Size + Keys];

			for (int i = 0; i < Size; i++)
				Cells[i] = new Cell();

			for (int i = Size, length = Size + Keys; i < length; i++)
				Cells[i] = new Cell(true);
		}

		public Cell Find(ItemType kind)
		{
			// Matches by item type, so Find(Item.None) returns the first empty cell, and no match
			// returns null.
			return Cells.FirstOrDefault(t => t.Thing.Is(kind));
		}
        
		public Cell Selected
		{
			get
			{
				// The first flagged cell wins, and the result is null when nothing is selected.
				for (int i = 0, l = Cells.Length; i < l; i++)
					if (Cells[i].Selected)
						return Cells[i];
                
				return null;
			}
		}

		public int Length
		{
			get { return Cells.Length; }
		}

		public void Clear()
		{
			for (int i = 0, l = Cells.Length; i < l; i++)
				Cells[i].Reset();
		}

		public void Load(Action LoadCallback)
		{
		    // The callback is kept in a field because it is invoked from LoadFinished, not here.
		    this.LoadCallback = LoadCallback;
			Singleton<SavesManager>.Instance.LoadInventory(LoadFinished);
		}

		private void LoadFinished()
		{
			InventoryDataBase db = Singleton<SavesManager>.Instance.GetInventoryDb();

			// Only the array is replaced; Size and Keys keep the values from the settings.
			if (db != null)
				Cells = db.Cells;
		    
		    LoadCallback.Invoke();
		}

		public void Save()
		{
			Singleton<SavesManager>.Instance.SaveInventory(this);
		}
	}
}
