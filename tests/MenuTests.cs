/*
 * Scene tests of the menu. They check which screen views are shown, the music and sound sources,
 * layouts for different screen sizes, the Play, Shop, Settings, Hints, Walkthrough and Rate us
 * screens, purchases through FakeStore, and behaviour on other platforms. Platform and screen size
 * live on the static Engine, so tests that change them put them back in finally blocks.
 */
using System.Linq;
using Abandoned.Audio;
using FenleZo.Abandoned.Model.Managers;
using FenleZo.Abandoned.UI;
using FenleZo.Abandoned.UI.Screens;
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        const string M = "UI/Menu/";

        /// <summary>
        /// Lists the direct children of the menu whose "view" child is active; a child with no view
        /// counts as hidden through the null check.
        /// </summary>
        static string[] Shown() => MenuController.Instance.transform.Cast<Transform>()
            .Where(t => t.Find("view")?.gameObject.activeSelf == true).Select(t => t.name).ToArray();

        /// <summary>
        /// GameObject.Find finds only active objects in Unity, so On tells whether the path is
        /// showing.
        /// </summary>
        static bool On(string path) => Game.Find(M + path) != null;
        static void Open(string path) => Game.Click(M + path);
        static string Text(string path) => Game.Find(M + path).GetComponent<TMP_Text>().text;
        static AudioSource Source(string name) => Game.Find("Managers/" + name).GetComponent<AudioSource>();

        /// <summary>
        /// The platform is changed for act only and set back to LinuxPlayer, the default the other
        /// tests use, even when act throws.
        /// </summary>
        static void OnPlatform(RuntimePlatform platform, System.Action act)
        {
            Engine.Platform = platform;
            try { act(); }
            finally { Engine.Platform = RuntimePlatform.LinuxPlayer; }
        }

        [Fact]
        public void LoaderSceneShowsAutoSavesThenMainMenuAndPaymentWaitTimesOut()
        {
            // In the loader scene AutoSaves is the only screen at 1.9 s, and MainMenu has replaced
            // it by 2.1 s.
            Game.Start("2ta1", 1.9f);
            Assert.Equal(new[] { "AutoSaves" }, Shown());
            Engine.Run(0.2f);
            Assert.Equal(new[] { "MainMenu" }, Shown());
            // In ta1 no menu screen is open at the start.
            Game.Start("ta1", 1f);
            Assert.Empty(Shown());
            var menu = MenuController.Instance;
            // The payment wait layer stays up until paymentWaitTimer runs out: it is checked 0.1 s
            // before and 0.1 s after.
            menu.StartPaymentWait();
            Engine.Run(menu.paymentWaitTimer - 0.1f);
            Assert.True(menu.paymentWaitLayer.activeSelf);
            Engine.Run(0.2f);
            Assert.False(menu.paymentWaitLayer.activeSelf);
        }

        [Fact]
        public void MainMenuPlaysItsMusicFitsTheScreenAndOpensEachScreenWithItsBack()
        {
            Game.Start();
            // With the game music set and muted, opening the menu switches the music source to
            // "Abandoned" and unmutes it; Continue clears the clip and brings the mute back.
            AudioManager.Music("TA1/Game");
            AudioManager.Instance.MuteMusic();
            Game.Click("UI/Screen/MenuButton");
            Assert.Equal("Abandoned", Source("Music").clip.name);
            Assert.False(Source("Music").mute);
            Open("MainMenu/view/Continue");
            Assert.Empty(Shown());
            Assert.Null(Source("Music").clip);
            Assert.True(Source("Music").mute);
            // Settings opened from the game and closed with Back leave no screen open and do not
            // touch the music.
            Game.Click("UI/Screen/SettingsButton");
            Open("Settings/view/Back");
            Assert.Empty(Shown());
            Assert.True(Source("Music").clip == null && Source("Music").mute);
            try
            {
                // At 1200 by 800 the main menu shows BackWide, Vip and a "-39%" discount; at 1024
                // by 768, once the screens have been opened again, it shows BackShort instead. The
                // finally block restores 1920 by 1080.
                Engine.SetScreen(1200, 800);
                Game.Click("UI/Screen/MenuButton");
                Assert.True(On("MainMenu/view/BackWide") && !On("MainMenu/view/BackShort") && On("MainMenu/view/Vip"));
                Assert.Equal("-39%", Text("MainMenu/view/Discount"));
                Engine.SetScreen(1024, 768);
                // Each screen opened from the main menu is the only one shown, and its Back
                // returns to the main menu.
                foreach (var screen in new[] { "Play", "Shop", "Settings", "Info" })
                {
                    Open("MainMenu/view/" + screen);
                    Assert.Equal(new[] { screen }, Shown());
                    Open(screen + "/view/Back");
                    Assert.Equal(new[] { "MainMenu" }, Shown());
                }
                Assert.True(!On("MainMenu/view/BackWide") && On("MainMenu/view/BackShort"));
                Open("MainMenu/view/Continue");
                Assert.Null(Source("Music").clip);
            }
            finally { Engine.SetScreen(1920, 1080); }
        }

        [Fact]
        public void ContinueInAChapterKeepsTheMenuTrackItPlays()
        {
            // Starting chapter 1 from the loader and then using Continue in its menu keeps the
            // "Abandoned" track, unlike Continue in ta1 started directly, where the clip goes
            // null; clip?.name turns a missing clip into a failed assert instead of an exception.
            Game.Start("2ta1", 2.5f);
            Open("MainMenu/view/Play");
            Open("Play/view/Chapter1/Play");
            Game.Click("UI/Screen/MenuButton");
            Open("MainMenu/view/Continue");
            Assert.Equal("Abandoned", Source("Music").clip?.name);
        }

        [Fact]
        public void PlayScreenLocksPaidChaptersDeletesSavesAndPlays()
        {
            Game.Start();
            Game.Click("UI/Screen/MenuButton");
            Open("MainMenu/view/Play");
            // Delete is hidden until a save exists, and it shows only once the Play screen has
            // been opened again after SaveProgress.
            Assert.False(On("Play/view/Chapter1/Delete"));
            SavesManager.Instance.SaveProgress();
            Open("Play/view/Back");
            Open("MainMenu/view/Play");
            Assert.True(On("Play/view/Chapter1/Play") && On("Play/view/Chapter1/Delete"));
            // Chapters 2 and 3 are not unlocked, so they show only Buy.
            Assert.True(On("Play/view/Chapter2/Buy") && !On("Play/view/Chapter2/Play") && !On("Play/view/Chapter2/Delete"));
            Assert.True(On("Play/view/Chapter3/Buy") && !On("Play/view/Chapter3/Play"));
            Open("Play/view/Chapter1/Delete");
            Assert.Equal("Delete the progress of chapter 1?", Text("Play/view/DeleteConfirm/Message"));
            Open("Play/view/DeleteConfirm/No");
            Assert.False(On("Play/view/DeleteConfirm"));
            Open("Play/view/Chapter1/Delete");
            // Yes is clicked without a run, so the saves and the buttons are gone at once; within
            // 2.5 s the active scene becomes 2ta1, and playing chapter 1 from there loads ta1.
            Engine.Click(Game.Find(M + "Play/view/DeleteConfirm/Yes"));
            Assert.False(SavesManager.Instance.IsChapterHasSaves(1) || On("Play/view/Chapter1/Delete") || On("Play/view/DeleteConfirm"));
            Engine.Run(2.5f);
            Assert.Equal("2ta1", SceneManager.GetActiveScene().name);
            Open("MainMenu/view/Play");
            Open("Play/view/Chapter1/Play");
            Assert.Equal("ta1", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ShopPricesFromTheStoreAndOnlyApprovedPurchasesUnlock()
        {
            Game.Start("2ta1", 2.5f);
            Open("MainMenu/view/Shop");
            // Prices come from the store for each product, and PurchaseManager's discount of 39 is
            // shown as "-39%".
            Assert.Equal(new[] { "$1.99", "$1.99", "$2.99", "$0.99" },
                new[] { "Chapter2", "Chapter3", "Vip", "NoAds" }.Select(p => Game.Find(M + "Shop/view/Price" + p).GetComponent<UnityEngine.UI.Text>().text));
            Assert.Equal(39, PurchaseManager.Instance.discount);
            Assert.Equal("-39%", Text("Shop/view/Discount"));
            // On the default LinuxPlayer platform the shop shows no Restore button.
            Assert.False(On("Shop/view/Restore"));
            var wait = MenuController.Instance.paymentWaitLayer;
            // Without an approval, each Buy shows the wait layer, which is gone 0.1 s later, and
            // the PlayerPrefs flags for chapter 2 and for no ads stay 0.
            foreach (var buy in new[] { "BuyChapter2", "BuyNoAds" })
            {
                Engine.Click(Game.Find(M + "Shop/view/" + buy));
                Assert.True(wait.activeSelf);
                Engine.Run(0.1f);
                Assert.False(wait.activeSelf);
            }
            Assert.Equal(0, PlayerPrefs.GetInt("chapter_unlocked_2") + PlayerPrefs.GetInt("noAds"));
            // After FakeStore.Approve("chapter2"), the next BuyChapter2 sets chapter_unlocked_2 to
            // 1; the main menu then has no Vip entry, chapter 2 can be played and chapter 3 is
            // still for sale.
            FakeStore.Approve("chapter2");
            Open("Shop/view/BuyChapter2");
            Assert.Equal(1, PlayerPrefs.GetInt("chapter_unlocked_2"));
            Open("Shop/view/Back");
            Assert.False(On("MainMenu/view/Vip"));
            Open("MainMenu/view/Play");
            Assert.True(On("Play/view/Chapter2/Play") && On("Play/view/Chapter3/Buy"));
            // On iPhone the shop shows Restore, and clicking it must log the message about
            // restoring purchases.
            OnPlatform(RuntimePlatform.IPhonePlayer, () =>
            {
                Open("Play/view/Back");
                Open("MainMenu/view/Shop");
                Open("Shop/view/Restore");
            });
            Assert.Contains("RestorePurchases continuing: False. If no further messages, no purchases available to restore.", Engine.Logs);
        }

        [Fact]
        public void SettingsKeepSoundAndMusicAndOpenRateLanguageHelpAndInfo()
        {
            Game.Start();
            Game.Click("UI/Screen/SettingsButton");
            // Sound and music switched off stay off after a reload of ta1: both volumes are 0 and
            // both "On" markers are hidden.
            Open("Settings/view/SoundOffButton");
            Open("Settings/view/MusicOffButton");
            Assert.False(On("Settings/view/SoundOn") || On("Settings/view/MusicOn"));
            Engine.LoadScene("ta1");
            Engine.Run(1f);
            Assert.Equal(0f, Source("Sound").volume + Source("Music").volume);
            Game.Click("UI/Screen/SettingsButton");
            Assert.False(On("Settings/view/SoundOn") || On("Settings/view/MusicOn"));
            // Switching both back on sets each volume to 1, a sum of 2, and shows both markers.
            Open("Settings/view/SoundOnButton");
            Open("Settings/view/MusicOnButton");
            Assert.Equal(2f, Source("Sound").volume + Source("Music").volume);
            Assert.True(On("Settings/view/SoundOn") && On("Settings/view/MusicOn"));
            // Rate opens nothing on LinuxPlayer; Android and then iPhone each open their own store
            // page, so OpenedUrls holds exactly those two, in that order.
            Open("Settings/view/Rate");
            OnPlatform(RuntimePlatform.Android, () => Open("Settings/view/Rate"));
            OnPlatform(RuntimePlatform.IPhonePlayer, () => Open("Settings/view/Rate"));
            Assert.Equal(new[] { "https://play.example/rate", "https://apps.example/rate" }, Engine.OpenedUrls);
            // Picking Russian loads the "ru" culture and goes back to Settings.
            Open("Settings/view/Language");
            Open("Language/view/Russian");
            Assert.Equal("ru", LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
            Assert.Equal(new[] { "Settings" }, Shown());
            // Help shows one slide at a time, Slide1 to Slide3, and Next on the last slide leads
            // to the main menu.
            Open("Settings/view/Help");
            for (int i = 1; i <= 3; i++)
            {
                Assert.Equal(new[] { "Slide" + i }, Game.Find(M + "Help/view").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
                Open("Help/view/Slide" + i + "/Next");
            }
            Assert.Equal(new[] { "MainMenu" }, Shown());
            Open("MainMenu/view/Info");
            Open("Info/view/Back");
            Assert.Equal(new[] { "MainMenu" }, Shown());
        }

        [Fact]
        public void HintsWalkthroughAndRateUs()
        {
            Game.Start();
            AudioManager.Music("TA1/Game");
            // Using a hint closes the menu, clears the music clip and shows a message containing
            // "gears"; after no ads is bought, the next hint shows "painting".
            Game.Click("UI/Screen/HintButton");
            Open("Hints/view/UseHint");
            Assert.Empty(Shown());
            Assert.Null(Source("Music").clip);
            Assert.Contains("gears", Game.Find("Messages/Text").GetComponent<TMP_Text>().text);
            // With "noads" approved, BuyNoAds sets IsNoAds and the shop goes back to the main
            // menu.
            FakeStore.Approve("noads");
            Game.Click("UI/Screen/MenuButton");
            Open("MainMenu/view/Shop");
            Open("Shop/view/BuyNoAds");
            Assert.True(PurchaseManager.Instance.IsNoAds);
            Assert.Equal(new[] { "MainMenu" }, Shown());
            Game.Click("UI/Screen/HintButton");
            Open("Hints/view/UseHint");
            Assert.Empty(Shown());
            Assert.Contains("painting", Game.Find("Messages/Text").GetComponent<TMP_Text>().text);

            Game.Click("UI/Screen/HintButton");
            // The walkthrough opens a UniWebView with the chapter 1 video address and mutes both
            // sources; Close destroys it, so the Unity null check passes, and unmutes both.
            Open("Hints/view/Walkthrough");
            var web = Object.FindObjectOfType<UniWebView>();
            Assert.True(web.Shown && web.Url == "https://video.example/walkthrough/1");
            Assert.True(Source("Sound").mute && Source("Music").mute);
            Open("Walkthrough/view/Close");
            Assert.True(web == null && !Source("Sound").mute && !Source("Music").mute);
            Assert.Empty(Shown());

            // Rate us shows the first time; once it has been closed with Back, ShowRateUs no
            // longer shows it after ta1 is reloaded.
            Game.Find(M + "RateUs").GetComponent<RateUsScreen>().ShowRateUs();
            Assert.True(On("RateUs/view"));
            Open("RateUs/view/Back");
            Engine.LoadScene("ta1");
            Engine.Run(1f);
            Game.Find(M + "RateUs").GetComponent<RateUsScreen>().ShowRateUs();
            Assert.False(On("RateUs/view"));
        }
    }
}
