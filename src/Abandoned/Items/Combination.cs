/*
 * A recipe: combining items A and B, in either order, gives Result.
 */
using System;
using UnityEngine;

namespace Abandoned.Items
{
	[Serializable]
	public class Combination
	{
		public ItemType A;
		public ItemType B;
		public ItemType Result;
	}
}
