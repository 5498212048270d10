/*
 * Scene tests of the inventory UI in ta1. Items are put into IInventory and announced through the
 * OnPickUp signal, then the tests click and drag the item icons. They check the icons, stack
 * counts, the scale of the selected icon, sounds, panel and pouch positions, and the saved
 * inventory file.
 */
using System.IO;
using System.Linq;
using Abandoned;
using Abandoned.Audio;
using Abandoned.Items;
using FenleZo.Abandoned.Model.Managers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class InventoryTests
    {
        const string Inventory = "UI/Screen/Inventory/";
        static IInventory Items => Game.Get<IInventory>();

        /// <summary>
        /// Each uid is both put into the inventory and fired through OnPickUp at a zero position;
        /// the half second run afterwards lets the scene react before the asserts.
        /// </summary>
        static void PickUp(params string[] uids)
        {
            foreach (var uid in uids)
            {
                Items.Put(new ItemType(uid));
                Game.Get<InventorySignal.OnPickUp>().Fire(new ItemType(uid), Vector3.zero);
            }
            Engine.Run(0.5f);
        }

        /// <summary>
        /// An icon is found by the sprite name of its Image under the shelf's Overlay;
        /// SingleOrDefault gives null when none matches and throws if two icons share that sprite.
        /// </summary>
        static GameObject Icon(string uid, string shelf = "Items") => Game.Find(Inventory + shelf + "/Overlay").GetComponentsInChildren<ItemView>()
            .Select(v => v.gameObject).SingleOrDefault(v => v.GetComponent<Image>().sprite.name == uid);

        [Fact]
        public void PickedUpItemsShowInTheirCellsAndKeysInThePouch()
        {
            Game.Start();
            PickUp("stick", "stick", "key1");
            Assert.NotNull(Icon("stick"));
            // The two sticks stack in one cell, so a Text under Items/Container reads "2".
            Assert.Contains("2", Game.Find(Inventory + "Items/Container").GetComponentsInChildren<Text>().Select(t => t.text));
            Assert.NotNull(Icon("key1", "Poach"));
            // Index 8 + 1 follows the rules tests, where key N lands at Size + N; the ta1
            // inventory is taken to have 8 item cells.
            Assert.True(Game.Get<InventoryDataBase>().Cells[8 + 1].Contains(new ItemType("key1")));
        }

        [Fact]
        public void ClicksSelectCombineAndSwap()
        {
            Game.Start();
            PickUp("stick", "rope", "rope", "lamp");
            Engine.Click(Icon("stick"));
            // Clicking an icon selects it, scales it to 1.5 and plays the "pickup" clip on the
            // sound source.
            Assert.Equal(1.5f, Icon("stick").transform.localScale.x);
            Assert.Equal("pickup", Game.Find("Managers/Sound").GetComponent<AudioSource>().clip.name);
            // The lamp and stick make nothing, so clicking the lamp moves the selection to it and
            // puts the stick back to scale 1.
            Engine.Click(Icon("lamp"));
            Assert.Equal("lamp", Items.Selected.Uid);
            Assert.Equal(1f, Icon("stick").transform.localScale.x);
            // Dragging the stick onto the selected lamp sets the lamp back to scale 1.
            Engine.Drag(Icon("stick"), Icon("lamp"));
            Assert.Equal(1f, Icon("lamp").transform.localScale.x);
            SavesManager.Instance.SaveProgress();
            // Dragging rope onto stick follows their recipe: rod appears, stick leaves both the
            // inventory and the shelf, and the next save must write rod to ta1.inventory.txt.
            Engine.Drag(Icon("rope"), Icon("stick"));
            Engine.Run(0.5f);
            Assert.True(Items.Contains(new ItemType("rod")) && !Items.Contains(new ItemType("stick")));
            Assert.True(Icon("rod") != null && Icon("stick") == null);
            SavesManager.Instance.SaveProgress();
            Assert.Contains("rod", File.ReadAllText(Path.Combine(Application.persistentDataPath, "saves", "ta1.inventory.txt")));
        }

        [Fact]
        public void ClickingAnotherItemWithARecipeCombinesThem()
        {
            Game.Start();
            PickUp("stick", "stick", "rope", "rope");
            // With two of each, a round of select stick, click rope runs twice; each round gives a
            // rod, and after two rounds no stick icon is left.
            for (int i = 0; i < 2; i++)
            {
                Engine.Click(Icon("stick"));
                Engine.Click(Icon("rope"));
                Engine.Run(0.5f);
                Assert.NotNull(Icon("rod"));
            }
            Assert.Null(Icon("stick"));
        }

        [Fact]
        public void DropZoneUsesTheSelectionAndBlockedInputIsIgnored()
        {
            Game.Start();
            PickUp("stick");
            // The file is saved and then deleted, so the later check reads only what the second
            // save writes.
            var file = Path.Combine(Application.persistentDataPath, "saves", "ta1.inventory.txt");
            SavesManager.Instance.SaveProgress();
            File.Delete(file);
            Engine.Click(Icon("stick"));
            // Clicking the drop zone with the stick selected clears the selection, yet the next
            // save still holds the stick.
            Game.Click("UI/Screen/DropZone");
            Assert.Equal(Item.None.Uid, Items.Selected.Uid);
            SavesManager.Instance.SaveProgress();
            Assert.Contains("stick", File.ReadAllText(file));
            // A "cutscene" entry in BlockInputManager's blocks makes icon clicks do nothing, so
            // the selection stays None.
            BlockInputManager.Instance.blocks.Add("cutscene");
            Engine.Click(Icon("stick"));
            Assert.Equal(Item.None.Uid, Items.Selected.Uid);
        }

        [Fact]
        public void PanelAndPouchOpenAndClose()
        {
            Game.Start();
            PickUp("stick");
            var toggle = Game.Find(Inventory + "Toggle").transform;
            var items = (RectTransform)Game.Find(Inventory + "Items").transform;
            var pouch = (RectTransform)Game.Find(Inventory + "Poach").transform;
            // A closed panel sits at (0, -150); Toggle plays "open", turns the toggle to 180
            // degrees and brings the panel to zero.
            Assert.Equal(new Vector2(0, -150), items.anchoredPosition);
            Game.Click(Inventory + "Toggle");
            Assert.Equal("open", Game.Find("Managers/Sound").GetComponent<AudioSource>().clip.name);
            Assert.Equal(180f, toggle.eulerAngles.z, 3);
            Assert.Equal(Vector2.zero, items.anchoredPosition);
            // Each click on Pouch slides the pouch to (-250, 0) and back.
            Game.Click(Inventory + "Pouch");
            Assert.Equal(new Vector2(-250, 0), pouch.anchoredPosition);
            Game.Click(Inventory + "Pouch");
            Assert.Equal(Vector2.zero, pouch.anchoredPosition);
            // Closing the panel while the stick is selected clears the selection, and the pouch
            // still opens after the panel has closed.
            Engine.Click(Icon("stick"));
            Game.Click(Inventory + "Toggle");
            Assert.Equal(0f, toggle.eulerAngles.z, 3);
            Assert.Equal(new Vector2(0, -150), items.anchoredPosition);
            Assert.Equal(Item.None.Uid, Items.Selected.Uid);
            Game.Click(Inventory + "Pouch");
            Assert.Equal(new Vector2(-250, 0), pouch.anchoredPosition);
        }
    }
}
