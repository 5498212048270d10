/*
 * Scene tests of moving between locations, of the chambers puzzle and of the save system, in ta1
 * and in the 2ta1 loader scene. Locations are reached through TransitionManager.Translate with a
 * transition type. Progress is checked by reloading ta1 in the same data folder and reading back
 * values, save files and Engine.Logs.
 */
using System.IO;
using System.Linq;
using Abandoned;
using Abandoned.Cola;
using Abandoned.Cola.Components;
using Abandoned.Controllers;
using Abandoned.Items;
using Abandoned.Puzzles.Messages;
using FenleZo.Abandoned.Controllers;
using FenleZo.Abandoned.Model.Managers;
using FenleZo.Chambers;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LocationsAndSavesTests
    {
        static Vector3 Camera => UnityEngine.Camera.main.transform.position;
        static void Go(string id, TransitionType type) => Game.Get<TransitionManager>().Translate(null, id, type);
        static AbstractValue Lever => Game.Find("World/hall/Lever").GetComponent<AbstractValue>();
        /// <summary>
        /// The saves folder under the per-test data path that Game.Start sets.
        /// </summary>
        static string Saves => Path.Combine(Application.persistentDataPath, "saves");

        static void PickUp(string uid)
        {
            Game.Get<IInventory>().Put(new ItemType(uid));
            Game.Get<InventorySignal.OnPickUp>().Fire(new ItemType(uid), Vector3.zero);
        }

        /// <summary>
        /// Reloads ta1 without Engine.Reset, so the current test's data folder stays and its saves
        /// are loaded again.
        /// </summary>
        static void NewRun()
        {
            Engine.LoadScene("ta1");
            Engine.Run(0.5f);
        }

        [Fact]
        public void TranslateMovesTheCameraInstantlyByTeleportOrEased()
        {
            Game.Start();
            int swaps = 0;
            Game.Get<AbandonedSignal.OnLocationSwap>().Listen(() => swaps++);
            // The camera starts at x 0, and the locations named here lie 20 apart on x: kitchen at
            // 20, attic at 40, cellar at 60.
            Assert.Equal(new Vector3(0, 0, -5), Camera);
            // Instant moves the camera at once and fires no OnLocationSwap; swaps is still 0 at
            // the check after the teleport wait.
            Go("kitchen", TransitionType.Instant);
            Assert.Equal(new Vector3(20, 0, -5), Camera);
            Assert.True(Game.Find("World/kitchen").activeSelf);
            Assert.Equal("kitchen", Map.Instance.LocationName);
            // Teleportation shows the Fade and holds the camera at 20 for at least 0.45 s; by 0.55
            // s it has jumped to 40 and fired one swap.
            Go("attic", TransitionType.Teleportation);
            Assert.True(Game.Find("UI/Screen/Teleport/Fade").activeSelf);
            Engine.Run(0.45f);
            Assert.Equal((20f, 0), (Camera.x, swaps));
            Engine.Run(0.1f);
            Assert.Equal((new Vector3(40, 0, -5), 1), (Camera, swaps));
            // Swap eases the camera: 0.25 s in it is about 42.9 with no swap yet, and 1.05 s in it
            // is at 60 with the second swap.
            Go("cellar", TransitionType.Swap);
            Engine.Run(0.25f);
            Assert.Equal(42.93f, Camera.x, 1);
            Assert.Equal(1, swaps);
            Engine.Run(0.8f);
            Assert.Equal((new Vector3(60, 0, -5), 2), (Camera, swaps));
            Assert.Equal("cellar", Map.Instance.LocationName);
        }

        [Fact]
        public void ChambersCursorWrapsAndOpensTheSelectedLocation()
        {
            Game.Start();
            Go("attic", TransitionType.Instant);
            var chambers = Game.Find("World/attic/Chambers").GetComponent<Logic14>();
            // From the start, Left gives x 1 and Right gives 0 again; Down and Up do the same for
            // y.
            chambers.Left();
            Assert.Equal(1, chambers.x);
            chambers.Right();
            Assert.Equal(0, chambers.x);
            chambers.Down();
            Assert.Equal(1, chambers.y);
            chambers.Up();
            Assert.Equal(0, chambers.y);
            // With the cursor at column 1 and row 1, OpenScreen sets openedValue to 1, and a
            // second later the player is in the cellar at x 60.
            chambers.Left();
            chambers.Down();
            chambers.OpenScreen();
            Assert.Equal(1, chambers.openedValue.Value);
            Engine.Run(1f);
            Assert.Equal(("cellar", new Vector3(60, 0, -5)), (Map.Instance.LocationName, Camera));
            // Switching the chambers object off and on resets openedValue to 0.
            chambers.gameObject.SetActive(false);
            chambers.gameObject.SetActive(true);
            Assert.Equal(0, chambers.openedValue.Value);
        }

        [Fact]
        public void ProgressSavedOnValueChangeAndSwapComesBackAndDuplicateGuidsAreLogged()
        {
            Game.Start();
            PickUp("stick");
            PickUp("stick");
            PickUp("key1");
            // State is set in several savers (inventory, clock animation, painting sprite, notes,
            // messages, lever) and the reload must bring each one back.
            Game.Find("World/hall/Clock").GetComponent<Variomator>().SetVarioState("ring");
            Game.Find("World/hall/Painting").GetComponent<MultivariantSprite>().SetMultivariantState("painting_tilted");
            CollectableNotesController.Instance.notes = new[] { "note_1" };
            Game.Get<MessagesDataBase>().Add("hint_1");
            Lever.Value = 1;
            // The lever's new value is saved by firing SaveValue for it.
            AbstractValue.SaveValue.Fire(Lever);
            Engine.LoadScene("ta1");
            // Before the reloaded scene runs, the Opened value under attic/Chambers is given the
            // guid "lever", so two values share one save key; the lever still loads as 1, and the
            // duplicate-key error is expected twice in the logs.
            Game.Find("World").transform.Find("attic/Chambers/Opened").GetComponent<AbstractValue>().guid.Value = "lever";
            Engine.Run(0.5f);
            Assert.Equal(1, Lever.Value);
            Assert.True(Game.Find("World/hall/Door/Open").activeSelf);
            Assert.Equal("ring", Game.Find("World/hall/Clock").GetComponent<Variomator>().CurrentAnimation);
            Assert.Equal("painting_tilted", Game.Find("World/hall/Painting").GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal(new[] { "note_1" }, CollectableNotesController.Instance.notes);
            Assert.Equal(new[] { "hint_1" }, Game.Get<MessagesDataBase>().Messages);
            Assert.Equal(2, Game.Get<IInventory>().Count(new ItemType("stick")));
            Assert.True(Game.Get<InventoryDataBase>().Cells[8 + 1].Contains(new ItemType("key1")));
            // Waiting 1.1 s covers the full swap, which the first test shows ends by 1.05 s, so
            // the next run starts in the kitchen at x 20.
            Go("kitchen", TransitionType.Swap);
            Engine.Run(1.1f);
            NewRun();
            Assert.Equal(("kitchen", new Vector3(20, 0, -5)), (Map.Instance.LocationName, Camera));
            Assert.Equal(2, Engine.Logs.Count(l => l.StartsWith("Error: Save value key is already exists: lever")));
        }

        [Fact]
        public void ChapterSavesAreFoundDeletedAndPrewarmed()
        {
            Game.Start();
            var saves = SavesManager.Instance;
            // A fresh data folder reports chapter 1 as the last one and no saves for it.
            Assert.Equal((1, false), (saves.LastChapter, saves.IsChapterHasSaves(1)));
            // IsFirstLaunch is true on the first read and false on the next, so reading it changes
            // it.
            Assert.True(saves.IsFirstLaunch);
            Assert.False(saves.IsFirstLaunch);
            PickUp("rope");
            Go("kitchen", TransitionType.Swap);
            Engine.Run(1.1f);
            // One pickup and one finished swap leave seven ta1.*.txt files.
            Assert.Equal(7, Directory.GetFiles(Saves, "ta1.*.txt").Length);
            Assert.True(saves.IsChapterHasSaves(1));
            Assert.False(saves.IsChapterHasSaves(2));
            // The 2ta1 loader scene, after 2.5 s, reports kitchen as the last location of chapter
            // 1.
            Engine.LoadScene("2ta1");
            Engine.Run(2.5f);
            Assert.Equal("kitchen", SavesManager.Instance.Scene1LastLocation);
            Game.Click("UI/Menu/MainMenu/view/Play");
            // Deleting chapter 1 through the menu removes every ta1.* file and hides the Delete
            // button.
            Game.Click("UI/Menu/Play/view/Chapter1/Delete");
            Game.Click("UI/Menu/Play/view/DeleteConfirm/Yes");
            Assert.Empty(Directory.GetFiles(Saves, "ta1.*"));
            Assert.Null(Game.Find("UI/Menu/Play/view/Chapter1/Delete"));
            // A new run writes saves again on its next swap, and DeleteProgress removes them all.
            NewRun();
            Go("attic", TransitionType.Swap);
            Engine.Run(1.1f);
            Assert.True(SavesManager.Instance.IsChapterHasSaves(1));
            SavesManager.Instance.DeleteProgress();
            Assert.Empty(Directory.GetFiles(Saves, "ta1.*"));
        }
    }
}
