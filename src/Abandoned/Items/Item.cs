using System;
using UnityEngine;

namespace Abandoned.Items
{
	[Serializable]
	public class Item
	{
		/// <summary>
		/// Sentinel for no item; compared by uid.
		/// </summary>
		public static ItemType None = new ItemType("null");

		public string uid;
		public bool key; // key items must use cells with isKey == true
		public bool Infinite;

		public Sprite sprite;
	}
}
