/*
 * Sets the language chosen by a button and then goes back to the settings screen.
 */
using UnityEngine;
using Abandoned.Audio;
using FenleZo.Abandoned.Model.Managers;

namespace FenleZo.Abandoned.UI.Screens
{
    public class LanguageScreen : BaseScreen
    {
        void Start()
        {
            BackAction = MenuController.Instance.settingsScreen.ShowScreen;
        }

        /// <summary>
        /// The language string is passed as it is to LocaleManager. Returning to settings keeps
        /// whatever back action the settings screen had before.
        /// </summary>
        public void SetLanguage(string language)
        {
            LocaleManager.Instance.SetLanguage(language);
            BackButton();
        }
    }
}
