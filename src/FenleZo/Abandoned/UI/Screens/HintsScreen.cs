/*
 * Lets the player use a hint or open the walkthrough from inside a chapter. The back button closes
 * all menus to return to play. Players with the no-ads purchase get the result at once. Everyone
 * else first sees a rewarded video.
 */
using Abandoned.Audio;
using FenleZo.Abandoned.Model.Managers;

namespace FenleZo.Abandoned.UI.Screens
{
    public class HintsScreen : BaseScreen
    {
        void Start()
        {
            // A non-silent HideScreens, so screens with stopMusicOnHide also stop the menu music.
            BackAction = () => MenuController.Instance.HideScreens(false);
        }

        protected override void BeforeShow()
        {
            BlockInputManager.Instance.RemoveAllBlocks();
        }

        public void UseHint()
        {
            AudioManager.Instance.ClickSound();
            if (PurchaseManager.Instance.IsNoAds)
            {
                UseHintDone();
            }
            else
            {
                // The same callback is passed for both outcomes, so the hint is used whichever of
                // the two the ads manager invokes.
                AdsManager.Instance.ShowRewardedVideo(UseHintDone, UseHintDone);
            }
        }

        private void UseHintDone()
        {
            HintManager.Instance.UseHint();
            MenuController.Instance.HideScreens(false);
        }

        public void OpenWalkthrough()
        {
            AudioManager.Instance.ClickSound();
            if (PurchaseManager.Instance.IsNoAds)
            {
                OpenWalkthroughDone();
            }
            else
            {
                // Both callbacks open the walkthrough, whatever the outcome of the video.
                AdsManager.Instance.ShowRewardedVideo(OpenWalkthroughDone, OpenWalkthroughDone);
            }
        }

        private void OpenWalkthroughDone()
        {
            MenuController.Instance.walkthroughScreen.ShowScreen();
        }

    }
}
