/*
 * Plays the walkthrough video for the current chapter in a web view laid over viewRect. Sound and
 * music are muted while the video is up. CloseAndBack unmutes both, destroys the web view and
 * closes all menus to return to play.
 */
using UnityEngine;
using Abandoned.Audio;
using UnityEngine.SceneManagement;

namespace FenleZo.Abandoned.UI.Screens
{
    public class WalkthroughScreen : BaseScreen
    {
        public string videoTa1;
        public string videoTa2;
        public string videoTa3;

        public RectTransform viewRect;
        private UniWebView webView;

        void Start()
        {
            BackAction = () => MenuController.Instance.HideScreens(false);
        }

        protected override void BeforeShow()
        {
            string sceneName = SceneManager.GetActiveScene().name;
            // Stays empty in any scene other than "ta1" to "ta3", and the empty string is then
            // passed to Load.
            string url = string.Empty;

            if(sceneName == "ta1")
            {
                url = videoTa1;
            }
            if (sceneName == "ta2")
            {
                url = videoTa2;
            }
            if (sceneName == "ta3")
            {
                url = videoTa3;
            }

            // ShowScreen has already run StartMenuMusic before this hook, so muting here silences
            // the menu music as well.
            AudioManager.Instance.MuteVolume();
            AudioManager.Instance.MuteMusic();

            // A new object is made on every show; CloseAndBack destroys it, so leaving without
            // CloseAndBack leaves the web view in place.
            GameObject webViewObject = new GameObject("UniWebView");
            webView = webViewObject.AddComponent<UniWebView>();
            webView.ReferenceRectTransform = viewRect;
            webView.Load(url, false);
            webView.Show(false, UniWebViewTransitionEdge.None, 0.4f);
        }

        public void CloseAndBack()
        {
            AudioManager.Instance.UnmuteVolume();
            AudioManager.Instance.UnmuteMusic();
            // Checks the web view before destroying it, so a close without an earlier show only
            // unmutes and goes back.
            if (webView)
            {
                Destroy(webView.gameObject);
            }
            webView = null;
            BackButton();
        }
    }
}
