using System;
using System.Linq;
using Abandoned.Controllers;
using Abandoned.Items;
using Abandoned.Puzzles.Messages;
using FenleZo.Abandoned.Controllers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Example
{
    // The start: does the engine's part (scenes, frames, pointer input) and prints what the game shows.
    public static class Program
    {
        static GameObject Find(string path) => GameObject.Find(path);

        static void Click(string path, float seconds = 0.5f)
        {
            Engine.Click(Find(path));
            Engine.Run(seconds);
        }

        static T Get<T>() => UnityEngine.Object.FindObjectOfType<SceneContext>().Container.Resolve<T>();

        static string Shown(string path) => Find(path) != null ? "shown" : "hidden";

        public static void Main()
        {
            Engine.PersistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "example-data");
            if (System.IO.Directory.Exists(Engine.PersistentDataPath)) System.IO.Directory.Delete(Engine.PersistentDataPath, true);
            Scenes.Register();

            Console.WriteLine("== Loader scene 2ta1");
            Engine.LoadScene("2ta1");
            Engine.Run(0.5f);
            Console.WriteLine("auto-saves screen " + Shown("UI/Menu/AutoSaves/view"));
            Engine.Run(2f);
            Console.WriteLine("main menu " + Shown("UI/Menu/MainMenu/view") + ", VIP offer " + Find("UI/Menu/MainMenu/view/Discount").GetComponent<TextMeshProUGUI>().text);
            Click("UI/Menu/MainMenu/view/Shop");
            Console.WriteLine("shop prices: chapter 2 " + Find("UI/Menu/Shop/view/PriceChapter2").GetComponent<Text>().text + ", no ads " + Find("UI/Menu/Shop/view/PriceNoAds").GetComponent<Text>().text);
            Engine.Click(Find("UI/Menu/Shop/view/BuyChapter2"));
            Console.WriteLine("buying chapter 2: payment wait " + Shown("UI/Menu/PaymentWait"));
            Engine.Run(0.5f);
            Console.WriteLine("store answered: payment wait " + Shown("UI/Menu/PaymentWait") + ", chapter 2 unlocked " + PlayerPrefs.GetInt("chapter_unlocked_2"));
            Click("UI/Menu/Shop/view/Back");
            Click("UI/Menu/MainMenu/view/Play");
            Console.WriteLine("play screen: chapter 1 play " + Shown("UI/Menu/Play/view/Chapter1/Play") + ", chapter 2 buy " + Shown("UI/Menu/Play/view/Chapter2/Buy"));
            Click("UI/Menu/Play/view/Chapter1/Play");

            Console.WriteLine("== Chapter scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + ", at " + Map.Instance.LocationName);
            var inventory = Get<IInventory>();
            foreach (var uid in new[] { "stick", "rope", "rope", "key1" })
            {
                inventory.Put(new ItemType(uid));
                Get<InventorySignal.OnPickUp>().Fire(new ItemType(uid), Vector3.zero);
            }
            Engine.Run(0.5f);
            Click("UI/Screen/Inventory/Toggle");
            Console.WriteLine("inventory opened, button at " + Find("UI/Screen/Inventory/Toggle").transform.eulerAngles.z + " degrees");
            var icons = Find("UI/Screen/Inventory/Items/Overlay").GetComponentsInChildren<ItemView>();
            Console.WriteLine("items: " + string.Join(", ", icons.Select(i => i.GetComponent<Image>().sprite.name)) + "; pouch: "
                + string.Join(", ", Find("UI/Screen/Inventory/Poach/Overlay").GetComponentsInChildren<ItemView>().Select(i => i.GetComponent<Image>().sprite.name)));
            Engine.Click(icons[0].gameObject);
            Engine.Click(icons[1].gameObject);
            Engine.Run(0.5f);
            Console.WriteLine("stick used on rope: rod " + inventory.Contains(new ItemType("rod")) + ", ropes left " + inventory.Count(new ItemType("rope")));

            Get<TransitionManager>().Translate(null, "kitchen", TransitionType.Swap);
            Engine.Run(1.2f);
            Console.WriteLine("swapped to " + Map.Instance.LocationName + ", camera at " + Camera.main.transform.position);
            Get<NoteController>().Open("note_1");
            Console.WriteLine("note: " + Find("UI/Screen/Note/Heading").GetComponent<Text>().text + " - " + Find("UI/Screen/Note/Message").GetComponent<Text>().text);
            Get<NoteController>().Close();

            Click("UI/Screen/HintButton");
            Click("UI/Menu/Hints/view/UseHint");
            Console.WriteLine("hint: " + Find("Messages/Text").GetComponent<TextMeshPro>().text);
            FenleZo.Abandoned.Model.Managers.LocaleManager.Instance.SetLanguage("ru");
            Console.WriteLine("in Russian: " + Find("Messages/Text").GetComponent<TextMeshPro>().text);

            Console.WriteLine("== Chapter scene again, progress loaded");
            Engine.LoadScene("ta1");
            Engine.Run(0.5f);
            Console.WriteLine("at " + Map.Instance.LocationName + ", holding rod " + Get<IInventory>().Contains(new ItemType("rod")) + ", key1 " + Get<IInventory>().Contains(new ItemType("key1")));
        }
    }
}
