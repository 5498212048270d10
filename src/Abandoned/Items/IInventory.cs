/*
 * Declares an inventory of ItemType entries that can be put, counted, removed, combined and
 * cleared, with one selectable entry.
 */
namespace Abandoned.Items
{
	public interface IInventory
	{
		ItemType Selected { get; }
		bool Put(ItemType value);
		void Select(ItemType value);
		int Count(ItemType value);
		void Remove(ItemType value, bool forceRemove = false);
		bool Contains(ItemType value);
		void Clear();
		void Deselect();
		bool Combine(ItemType a, ItemType b);
	}
}
