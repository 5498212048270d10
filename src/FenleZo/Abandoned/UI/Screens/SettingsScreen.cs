/*
 * Settings screen. Its sound and music indicators follow the volumes read from AudioManager on
 * each show. The on and off buttons set each volume to 1 or 0. Other buttons open the shop,
 * language, help, main menu or the store rating page for the current platform. The back target is
 * the main menu unless a caller replaces it with SetBackAction.
 */
using UnityEngine;
using Abandoned.Audio;
using FenleZo.Abandoned.Model.Managers;

namespace FenleZo.Abandoned.UI.Screens
{
    public class SettingsScreen : BaseScreen
    {
        [Header("Rateus")]
        public string iosRateLink;
        public string googlePlayRateLink;

        [Header("UI")]
        public GameObject soundOnObject;
        public GameObject musicOnObject;

        void Start()
        {
            BackAction = MenuController.Instance.mainMenuScreen.ShowScreen;
        }

        protected override void BeforeShow()
        {
            BlockInputManager.Instance.RemoveAllBlocks();

            // Any volume above 0 counts as on, so a volume of 0.5 also shows the on indicator.
            if (AudioManager.Instance.GetSoundVolume() > 0)
            {
                soundOnObject.SetActive(true);
            }
            else
            {
                soundOnObject.SetActive(false);
            }
            if (AudioManager.Instance.GetMusicVolume() > 0)
            {
                musicOnObject.SetActive(true);
            }
            else
            {
                musicOnObject.SetActive(false);
            }
        }

        /// <summary>
        /// Lets the opener choose where back leads, such as the main menu or a return to play.
        /// </summary>
        public void SetBackAction(System.Action BackAction)
        {
            this.BackAction = BackAction;
        }

        public void OpenShop()
        {
            AudioManager.Instance.ClickSound();
            MenuController.Instance.shopScreen.ShowScreen();
        }

        public void OpenRate()
        {
            AudioManager.Instance.ClickSound();
            // Only iOS and Android open a page; on any other platform this only plays the click.
            if(Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Application.OpenURL(iosRateLink);
            }
            if(Application.platform == RuntimePlatform.Android)
            {
                Application.OpenURL(googlePlayRateLink);
            }
        }

        public void OpenLanguage()
        {
            AudioManager.Instance.ClickSound();
            MenuController.Instance.languageScreen.ShowScreen();
        }

        public void OpenHelp()
        {
            AudioManager.Instance.ClickSound();
            MenuController.Instance.helpScreen.ShowScreen();
        }

        public void OpenMainMenu()
        {
            AudioManager.Instance.ClickSound();
            MenuController.Instance.mainMenuScreen.ShowScreen();
        }

        public void SoundOn()
        {
            // Volume is set before the click so the click plays at the new volume.
            AudioManager.Instance.SetSoundVolume(1);
            AudioManager.Instance.ClickSound();
            soundOnObject.SetActive(true);
        }

        public void SoundOff()
        {
            // No click here, since the volume is already 0.
            AudioManager.Instance.SetSoundVolume(0);
            soundOnObject.SetActive(false);
        }

        public void MusicOn()
        {
            AudioManager.Instance.ClickSound();
            AudioManager.Instance.SetMusicVolume(1);
            musicOnObject.SetActive(true);
        }

        public void MusicOff()
        {
            AudioManager.Instance.ClickSound();
            AudioManager.Instance.SetMusicVolume(0);
            musicOnObject.SetActive(false);
        }

    }
}
