/*
 * Value type wrapping an item's uid string. Two ItemTypes are the same item when their uids are
 * equal by ordinal string comparison.
 */
using System;
using UnityEngine;

namespace Abandoned.Items
{
	[Serializable]
	public struct ItemType 
	{
		[SerializeField] private string uid;
		
		public ItemType(string value)
		{
			uid = value;
		}

		public string Uid { get { return uid; } }

		public bool Equals(ItemType other)
		{
			return Is(other);
		}

		public bool Is(ItemType other)
		{
			return uid == other.uid;
		}

		public override string ToString()
		{
			return "Item['" + uid + "']";
		}
	}
}
