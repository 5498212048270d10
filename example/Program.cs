using System;
using System.Linq;
using Abandoned.Items;
using FenleZo.Abandoned.UI;
using UnityEngine;
using Zenject;

namespace Example
{
    // The start: does the engine's part (scenes, frames, input) and prints what the game shows.
    public static class Program
    {
        static void Frames(float seconds) => Engine.Run(seconds);

        static GameObject Find(string path) => GameObject.Find(path);

        public static void Main()
        {
            Engine.PersistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "example-data");
            if (System.IO.Directory.Exists(Engine.PersistentDataPath)) System.IO.Directory.Delete(Engine.PersistentDataPath, true);
            Scenes.Register();
            Engine.LoadScene("2ta1");
            Frames(0.5f);
            Console.WriteLine("Loader scene: auto-saves screen shown = " + Find("UI/Menu/AutoSaves/view").activeSelf);
            Frames(2f);
            Console.WriteLine("Main menu shown = " + Find("UI/Menu/MainMenu/view").activeSelf);

            Engine.Click(Find("UI/Menu/MainMenu/view/Play"));
            Console.WriteLine("Play screen: chapter 2 buy button shown = " + Find("UI/Menu/Play/view/Chapter2/Buy").activeSelf);
            Engine.Click(Find("UI/Menu/Play/view/Chapter1/Play"));
            Frames(0.5f);
            Console.WriteLine("Scene now: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

            var container = UnityEngine.Object.FindObjectOfType<SceneContext>().Container;
            var inventory = container.Resolve<IInventory>();
            var pickUp = container.Resolve<InventorySignal.OnPickUp>();
            foreach (var uid in new[] { "stick", "rope", "key1" })
            {
                inventory.Put(new ItemType(uid));
                pickUp.Fire(new ItemType(uid), Vector3.zero);
                Console.WriteLine("Picked up " + uid);
            }
            Frames(0.5f);
            Engine.Click(Find("UI/Screen/Inventory/Toggle"));
            Frames(0.5f);
            Console.WriteLine("Inventory button angle: " + Find("UI/Screen/Inventory/Toggle").transform.eulerAngles.z);
            var icons = Find("UI/Screen/Inventory/Items/Overlay").GetComponentsInChildren<ItemView>();
            Console.WriteLine("Items shown: " + string.Join(", ", icons.Select(i => i.GetComponent<UnityEngine.UI.Image>().sprite.name)));
            Engine.Click(icons[0].gameObject);
            Engine.Click(icons[1].gameObject);
            Frames(0.5f);
            Console.WriteLine("After combining: stick " + inventory.Contains(new ItemType("stick")) + ", rod " + inventory.Contains(new ItemType("rod")));
            Console.WriteLine("Location: " + FenleZo.Abandoned.Controllers.Map.Instance.LocationName);
        }
    }
}
