/*
 * Asset listing every item and the combination recipes. Get looks an item up by uid, and Combine
 * finds the result of two items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace Abandoned.Items
{
	public class ItemDataBase : ScriptableObject
	{
		[FormerlySerializedAs("list")]
		public Item[] List;
		public Combination[] Combinations;

		public Item Get(ItemType uid)
		{
			// Item.None maps to null, and a uid missing from List throws, so every item that can
			// reach the inventory needs an entry.
			if(uid.Uid == Item.None.Uid)
				return null;
			
			for (int i = 0, length = List.Length; i < length; i++)
			{
				if(List[i].uid.Equals(uid.Uid))
					return List[i];
			}
			throw new Exception(string.Format("Add item with id \"{0}\" to database.", uid.Uid.ToString()));
		}

		public ItemType Combine(ItemType a, ItemType b)
		{
			// Recipes are tried in array order and the first match wins. With A=Q and B=P,
			// Combine(P, Q) matches because A equals b, and B then must equal a.
			foreach (var combination in Combinations)
			{
				// Matches either order; B must match the item that A did not.
				if (combination.A.Is(a) || combination.A.Is(b))
				{
					if (combination.B.Is(combination.A.Is(a) ? b : a))
					{
						return combination.Result;
					}	
				}
			}
			
			return Item.None;
		}
	}
}
