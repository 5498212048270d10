/*
 * Steps the SmartLocalization language forward or backward through a fixed list, starting from the
 * culture that is loaded when the manager is constructed.
 */
using System;
using SmartLocalization;

namespace Ui
{
    public class LocalizationManager
    {
        private string _current;

        /// <summary>
        /// The order of this array sets the cycle order for Next and Previous.
        /// </summary>
        private readonly string[] _availableLanguages =
        {
            "ru", "en"
        };

        public LocalizationManager()
        {
            SmartCultureInfo smartCultureInfo = LanguageManager.Instance.CurrentlyLoadedCulture;
            // _current is read only here and then changed only by Next and Previous, so language
            // changes made elsewhere are not reflected.
            _current = smartCultureInfo.languageCode;
        }

        public void Next()
        {
            int index = Array.IndexOf(_availableLanguages, _current);

            // Wraps from the last entry to the first. A current code missing from the list (index
            // -1) also restarts at the first, so from "en" or from any unlisted code, Next picks
            // "ru".
            if (index == -1 || index == _availableLanguages.Length - 1)
            {
                index = 0;
            }
            else
            {
                index++;
            }

            _current = _availableLanguages[index];
            LanguageManager.Instance.ChangeLanguage(_current);
        }

        public void Previous()
        {
            int index = Array.IndexOf(_availableLanguages, _current);

            // A code that is first in the list or missing from it goes to the last entry, so from
            // "ru", Previous gives "en".
            if (index == -1 || index == 0)
            {
                index = _availableLanguages.Length - 1;
            }
            else
            {
                index--;
            }

            _current = _availableLanguages[index];
            LanguageManager.Instance.ChangeLanguage(_current);
        }
    }
}
