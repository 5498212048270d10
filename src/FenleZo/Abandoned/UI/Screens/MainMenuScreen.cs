/*
 * Main menu screen. Each time it is shown it refreshes the VIP offer and clears input blocks. It
 * also switches between a wide and a narrow background by screen aspect ratio. While visible it
 * listens for product data from the purchase manager so that the discount label stays current, and
 * it stops listening on hide. Its buttons open the other screens. OpenSettingsFromGame makes the
 * settings back button return to gameplay instead of to this menu.
 */
using UnityEngine;
using Abandoned.Audio;
using FenleZo.Abandoned.Model.Managers;
using UnityEngine.UI;

namespace FenleZo.Abandoned.UI.Screens
{
    public class MainMenuScreen : BaseScreen
    {
        public GameObject vipImage;
        public GameObject backWide;
        public GameObject backShort;
        public LocalizedTextProUI discountVip;

        private StorageValueBool storageChapter2Unlocked;
        private StorageValueBool storageChapter3Unlocked;

        protected override void BeforeShow()
        {
            UpdateUI();
            BlockInputManager.Instance.RemoveAllBlocks();

            // Width divided by height as a float. For example, 1920x1080 gives about 1.78 and uses
            // the wide background, while 1024x768 gives about 1.33 and uses the short one. Exactly
            // 3:2 (1.5) also counts as wide.
            float aspectRatio = (1f * Screen.width) / (1f * Screen.height);
            if (aspectRatio >= 1.5)
            {
                backWide.SetActive(true);
                backShort.SetActive(false);
            }
            else
            {
                backWide.SetActive(false);
                backShort.SetActive(true);
            }
        }

        protected override void AfterShow()
        {
            // The promo calls are skipped when no PromoManager exists in the scene.
            if(PromoManager.Instance != null)
            {
                PromoManager.Instance.FrontShow();
                PromoManager.Instance.PromoShow();
            }

            // Paired with RemoveListener in AfterHide. ShowScreen runs AfterHide before AfterShow,
            // so UpdateVip stays registered at most once.
            PurchaseManager.Instance.OnProductsRecieved.AddListener(UpdateVip);
        }

        protected override void AfterHide()
        {
            if (PromoManager.Instance != null)
            {
                PromoManager.Instance.FrontHide();
            }

            PurchaseManager.Instance.OnProductsRecieved.RemoveListener(UpdateVip);
        }

        void Start()
        {
            // Makes a non-silent hide of this screen stop the menu music, for example when a back
            // action calls HideScreens(false) to return to gameplay.
            stopMusicOnHide = true;
        }

        public void UpdateVip()
        {
            // Puts the current discount number into the first key of the localized text and
            // redraws it.
            discountVip.keys[0] = PurchaseManager.Instance.discount.ToString();
            discountVip.UpdateTexts();
        }

        private void UpdateUI()
        {
            // The flags are read again from storage on each show, so unlocks made since the last
            // show are picked up.
            storageChapter2Unlocked = new StorageValueBool("chapter_unlocked_2");
            storageChapter3Unlocked = new StorageValueBool("chapter_unlocked_3");

            // The VIP image is hidden as soon as chapter 2 or chapter 3 is stored as unlocked, and
            // shown only when neither is.
            if (storageChapter2Unlocked.value || storageChapter3Unlocked.value)
            {
                vipImage.SetActive(false);
            }
            else
            {
                vipImage.SetActive(true);
            }

            UpdateVip();
        }

        public void OpenMenu()
        {
            AudioManager.Instance.ClickSound();
            // Clears input blocks before showing the menu, which makes this the entry point when
            // the menu is opened during play.
            BlockInputManager.Instance.RemoveAllBlocks();
            ShowScreen();
        }

        public void OpenSettingsFromGame()
        {
            AudioManager.Instance.ClickSound();
            // Back from settings then hides every screen, with music stopping, instead of
            // returning to this menu.
            MenuController.Instance.settingsScreen.SetBackAction(() => MenuController.Instance.HideScreens(false));
            MenuController.Instance.settingsScreen.ShowScreen();
        }

        public void OpenSettings()
        {
            AudioManager.Instance.ClickSound();
            // Resets the back target, because a previous OpenSettingsFromGame may have left it set
            // to close all menus.
            MenuController.Instance.settingsScreen.SetBackAction(MenuController.Instance.mainMenuScreen.ShowScreen);
            MenuController.Instance.settingsScreen.ShowScreen();
        }

        public void OpenPlay()
        {
            AudioManager.Instance.ClickSound();
            MenuController.Instance.playScreen.ShowScreen();
        }

        public void OpenShop()
        {
            AudioManager.Instance.ClickSound();
            MenuController.Instance.shopScreen.ShowScreen();
        }

        public void OpenInfo()
        {
            AudioManager.Instance.ClickSound();
            MenuController.Instance.infoScreen.ShowScreen();
        }
    }
}
