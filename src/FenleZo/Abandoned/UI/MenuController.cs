/*
 * Runs the menu layer as a single scene-wide instance that every screen reaches through Instance.
 * Start puts every screen into one list and hides them all without touching music. It then sets
 * the chapter from the active scene's name and, outside the chapter scenes, opens the auto-saves
 * screen. Each BaseScreen.ShowScreen calls HideScreens before showing its own view, so only one
 * listed screen is visible at a time. StartMenuMusic and StopMenuMusic share a flag so that music
 * the player had muted is muted again afterwards. Update counts down a payment-wait overlay and
 * closes it when time runs out.
 */
using UnityEngine;
using Abandoned;
using Abandoned.Audio;
using UnityEngine.SceneManagement;
using FenleZo.Abandoned.Model.Managers;
using FenleZo.Abandoned.UI.Screens;
using UnityEngine.Audio;
using System.Collections.Generic;

namespace FenleZo.Abandoned.UI
{
    public class MenuController : Singleton<MenuController>
    {
        [Header("Screens")]
        public BaseScreen loaderScreen;
        public AutoSavesScreen autoSavesScreen;
        public MainMenuScreen mainMenuScreen;
        public PlayScreen playScreen;
        public ShopScreen shopScreen;
        public SettingsScreen settingsScreen;
        public LanguageScreen languageScreen;
        public InfoScreen infoScreen;
        public WalkthroughScreen walkthroughScreen;
        public HelpScreen helpScreen;
        public HintsScreen hintsScreen;

        [Header("Payment wait")]
        public GameObject paymentWaitLayer;
        /// <summary>
        /// Seconds the payment overlay stays up before it closes itself. StartPaymentWait copies
        /// this into currentPaymentWaitTimer, so a change here affects the next wait.
        /// </summary>
        public float paymentWaitTimer = 15f;
        private float currentPaymentWaitTimer;

        [Header("Sound")]
        public AudioMixer mixer;

        /// <summary>
        /// HideScreens only reaches the screens added here. A new screen must be added to this list
        /// to be hidden when another one is shown.
        /// </summary>
        private List<BaseScreen> screens;
        private int currentChapter = 1;
        private bool isLoaderScene;
        /// <summary>
        /// True only while menu music is playing over a mute the player had set, so that
        /// StopMenuMusic can restore that mute.
        /// </summary>
        private bool isGameMusicWasMuted;

        const string episode1_scene_loader = "2ta1";
        const string episode2_scene_loader = "2ta2";
        const string episode3_scene_loader = "2ta3";
        const string episode1_scene = "ta1";
        const string episode2_scene = "ta2";
        const string episode3_scene = "ta3";

        public bool IsLoaderScene
        {
            get
            {
                return isLoaderScene;
            }
        }

        void Start()
        {
            // HideScreens iterates this list, so it can only run after this Start has built it.
            screens = new List<BaseScreen>();
            screens.Add(loaderScreen);
            screens.Add(autoSavesScreen);
            screens.Add(mainMenuScreen);
            screens.Add(playScreen);
            screens.Add(shopScreen);
            screens.Add(settingsScreen);
            screens.Add(languageScreen);
            screens.Add(infoScreen);
            screens.Add(hintsScreen);
            screens.Add(walkthroughScreen);
            screens.Add(helpScreen);
            // Silent hide, so no screen's stopMusicOnHide takes effect at start-up.
            HideScreens();

            CheckScene();

            // Any scene name other than the three chapter scenes counts as a loader scene, where
            // the auto-saves screen is shown first.
            if (isLoaderScene)
            {
                autoSavesScreen.ShowScreen();
            }

            StartCoroutine(SavesManager.Instance.Prewarm());
        }

        void Update()
        {
            PaymentWaitTick();
        }

        /// <summary>
        /// With silent left true, screens with stopMusicOnHide keep the menu music playing.
        /// BaseScreen.ShowScreen relies on this when it switches screens. Callers that return to
        /// gameplay pass false so the music stops.
        /// </summary>
        public void HideScreens(bool silent = true)
        {
            for (int i = 0; i < screens.Count; i++)
            {
                screens[i].HideScreen(silent);
            }
        }

        public void ShowLoader()
        {
            loaderScreen.ShowScreen();
        }

        public void HideLoader()
        {
            loaderScreen.HideScreen();
        }

        public void ShowMainMenu()
        {
            mainMenuScreen.ShowScreen();
        }

        public void ShowCredits()
        {
            infoScreen.ShowScreen();
        }

        /// <summary>
        /// Called from every BaseScreen.ShowScreen, so it runs on each screen change and not only
        /// once.
        /// </summary>
        public void StartMenuMusic()
        {
            AudioManager.Music("TA1/Abandoned");
            // If music was muted, it is unmuted so the menu track can be heard, and the flag is
            // set. A second call then finds music unmuted and leaves the flag true, so the
            // player's mute is still remembered.
            if (AudioManager.Instance.IsMusicMuted)
            {
                isGameMusicWasMuted = true;
                AudioManager.Instance.UnmuteMusic();
            }
        }

        /// <summary>
        /// With silent true, MusicPrev is skipped, but a mute saved by StartMenuMusic is still
        /// restored.
        /// </summary>
        public void StopMenuMusic(bool silent = false)
        {
            if (!silent)
            {
                AudioManager.MusicPrev();
            }
            if (isGameMusicWasMuted)
            {
                isGameMusicWasMuted = false;
                AudioManager.Instance.MuteMusic();
            }
        }

        public int CurrentChapter
        {
            get
            {
                return currentChapter;
            }
        }

        private void CheckScene()
        {
            // Starts as a loader scene with chapter 1; each branch that matches a chapter scene
            // name sets the chapter and clears the flag. For example, "ta2" gives chapter 2 and
            // not a loader scene, while any other name leaves chapter 1 and a loader scene.
            isLoaderScene = true;
            if (SceneManager.GetActiveScene().name == episode1_scene)
            {
                currentChapter = 1;
                isLoaderScene = false;
            }
            if (SceneManager.GetActiveScene().name == episode2_scene)
            {
                currentChapter = 2;
                isLoaderScene = false;
            }
            if (SceneManager.GetActiveScene().name == episode3_scene)
            {
                currentChapter = 3;
                isLoaderScene = false;
            }
        }

        public void ShowPlayScreen()
        {
            playScreen.ShowScreen();
        }

        public void StartPaymentWait()
        {
            // Restarts the countdown each time, so calling this during a wait extends it to the
            // full duration again.
            currentPaymentWaitTimer = paymentWaitTimer;
            paymentWaitLayer.SetActive(true);
        }
        public void StopPaymentWait()
        {
            paymentWaitLayer.SetActive(false);
        }
        private void PaymentWaitTick()
        {
            // The countdown only runs while the overlay is active, so StopPaymentWait also freezes
            // the timer.
            if (!paymentWaitLayer.activeSelf)
            {
                return;
            }

            // Counts down in real frame time. With the default 15 s at 60 fps, the overlay closes
            // after about 900 frames unless StopPaymentWait is called earlier.
            currentPaymentWaitTimer -= Time.deltaTime;
            if (currentPaymentWaitTimer <= 0)
            {
                StopPaymentWait();
            }
        }
    }
}
