/*
 * Shows the children of the view one at a time as help slides. The first tap after the last slide
 * goes back to the main menu.
 */
using Abandoned.Audio;
using UnityEngine;

namespace FenleZo.Abandoned.UI.Screens
{
    public class HelpScreen : BaseScreen
    {
        private int helpSlideId;

        void Start()
        {
            BackAction = MenuController.Instance.mainMenuScreen.ShowScreen;
        }

        protected override void BeforeShow()
        {
            HideAllHelpSlides();
            // Starts at -1 so that the NextHelpSlide call below moves to slide 0.
            helpSlideId = -1;
            NextHelpSlide();
        }

        private void HideAllHelpSlides()
        {
            for (int i = 0; i < view.transform.childCount; i++)
            {
                view.transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        public void NextHelpSlide()
        {
            // The click also plays when the screen first opens, because BeforeShow calls this
            // method.
            AudioManager.Instance.ClickSound();
            HideAllHelpSlides();
            helpSlideId++;
            // With 3 children, taps show slides 1 and 2. The next tap makes the id 3, which is not
            // less than 3, so BackButton returns to the main menu.
            if (helpSlideId >= view.transform.childCount)
            {
                BackButton();
            }
            else
            {
                view.transform.GetChild(helpSlideId).gameObject.SetActive(true);
            }
        }
    }
}
