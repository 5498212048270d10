/*
 * Unit tests of the inventory rules that need no scene. Each test builds its own item database and
 * inventory, then checks stacking, the key pouch, combining by recipe, cell counts and lookups
 * that fail.
 */
using System;
using Abandoned.Items;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class InventoryRulesTests
    {
        static ItemType T(string uid) => new ItemType(uid);

        /// <summary>
        /// Builds five items, one of them a key, and one recipe, a plus b giving ab; size sets how
        /// many item cells there are (Make(1) leaves room for one item type only).
        /// </summary>
        static (AbandonedInventory, InventoryDataBase) Make(int size = 2, int keys = 3)
        {
            var items = ScriptableObject.CreateInstance<ItemDataBase>();
            items.List = new[] { new Item { uid = "a" }, new Item { uid = "b" }, new Item { uid = "c" }, new Item { uid = "ab" }, new Item { uid = "key2", key = true } };
            items.Combinations = new[] { new Combination { A = T("a"), B = T("b"), Result = T("ab") } };
            var db = new InventoryDataBase(new InventoryDataBase.Settings { Items = size, Keys = keys });
            return (new AbandonedInventory(db, items), db);
        }

        [Fact]
        public void PutStacksPlacesKeysInThePouchAndRefusesWhenFull()
        {
            var (inventory, db) = Make(1);
            // With one item cell, a second "a" stacks in the same cell for a count of 2, while "b"
            // finds no free cell and Put returns false.
            Assert.True(inventory.Put(T("a")) && inventory.Put(T("a")));
            Assert.Equal(2, inventory.Count(T("a")));
            Assert.False(inventory.Put(T("b")));
            inventory.Put(T("key2"));
            // The key goes past the item cells into index Size + 2, which is 3 here;
            // InventoryTests likewise finds key1 at 8 + 1.
            Assert.True(db.Cells[db.Size + 2].Contains(T("key2")));
        }

        [Fact]
        public void SelectAndRemoveOfAnItemNotHeldThrow()
        {
            var (inventory, _) = Make();
            Assert.Throws<Exception>(() => inventory.Select(T("a")));
            Assert.Throws<Exception>(() => inventory.Remove(T("a")));
        }

        [Fact]
        public void CombineFollowsTheRecipeInEitherOrder()
        {
            // Both orders are run to show that the recipe matches whichever item comes first.
            foreach (var (first, second) in new[] { ("a", "b"), ("b", "a") })
            {
                var (inventory, _) = Make();
                inventory.Put(T("a"));
                inventory.Put(T("b"));
                inventory.Put(T("c"));
                // a and c have no recipe, so Combine returns false before the real combine is
                // tried.
                Assert.False(inventory.Combine(T("a"), T("c")));
                Assert.True(inventory.Combine(T(first), T(second)));
                Assert.True(inventory.Contains(T("ab")) && !inventory.Contains(T("a")) && !inventory.Contains(T("b")));
            }
        }

        [Fact]
        public void CellEmptiesAtZeroAndThrowsBelow()
        {
            var cell = new Cell();
            cell.Put(T("a"), 2);
            cell.Selected = true;
            // Removing exactly the 2 held empties the cell and clears its selection; removing 2
            // from a cell that holds 1 throws rather than going below zero.
            cell.Remove(2);
            Assert.True(cell.IsEmpty() && !cell.Selected);
            cell.Put(T("a"));
            Assert.Throws<Exception>(() => cell.Remove(2));
        }

        [Fact]
        public void ItemDataBaseGivesNullForNoneAndThrowsForUnknown()
        {
            var items = ScriptableObject.CreateInstance<ItemDataBase>();
            items.List = new[] { new Item { uid = "a" } };
            // Item.None looks up to null, while an unknown uid throws.
            Assert.Null(items.Get(Item.None));
            Assert.Throws<Exception>(() => items.Get(T("zzz")));
        }
    }
}
