/*
 * Keeps a TextMeshPro UI text showing the localized string. Start subscribes to language changes
 * and fills it once, OnEnable refills it, and OnDestroy unsubscribes only while a LanguageManager
 * still exists.
 */
using UnityEngine;

namespace FenleZo.Abandoned.UI
{
    using SmartLocalization;
    using TMPro;

    // The UI twin of Ui.LocalizedTextPro: the key's text, formatted with keys ({0} is keys[0]).
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class LocalizedTextProUI : MonoBehaviour
    {
        private TextMeshProUGUI _text;

        public string LocalizedKey = "Insert key here";
        public string[] keys = new string[0];

        private void Start()
        {
            LanguageManager languageManager = LanguageManager.Instance;
            languageManager.OnChangeLanguage += OnChangeLanguage;
            OnChangeLanguage(languageManager);
        }

        private void OnDestroy()
        {
            if (LanguageManager.HasInstance)
            {
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
            }
        }

        private void OnChangeLanguage(LanguageManager languageManager)
        {
            UpdateTexts();
        }

        private void OnEnable()
        {
            UpdateTexts();
        }

        public void UpdateTexts()
        {
            // Fetched lazily because OnEnable runs before Start and may call this first.
            if (_text == null)
            {
                _text = GetComponent<TextMeshProUGUI>();
            }

            // A missing key shows nothing, as in LocalizedTextPro.
            string text = LanguageManager.Instance.GetTextValue(LocalizedKey);
            // Keys go in as written, not localized; with one key, a {1} in the text throws
            // FormatException.
            _text.SetText(text == null ? null : string.Format(text, keys));
        }
    }
}
