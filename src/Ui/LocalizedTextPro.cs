/*
 * Keeps a TextMeshPro text set to the localized string for LocalizedKey. It refreshes on enable
 * and whenever LanguageManager reports a language change, and it unsubscribes when destroyed.
 */
using UnityEngine;

namespace Ui
{
    using SmartLocalization;
    using TMPro;

    [RequireComponent(typeof(TextMeshPro))]
    public class LocalizedTextPro : MonoBehaviour
    {
        private TextMeshPro _text;

        /// <summary>
        /// Must match a key in the loaded language data; the text shows whatever GetTextValue
        /// returns for it.
        /// </summary>
        public string LocalizedKey = "Insert key here";

        private void Start()
        {
            _text = GetComponent<TextMeshPro>();
            LanguageManager languageManager = LanguageManager.Instance;
            languageManager.OnChangeLanguage += OnChangeLanguage;
            // Calls the handler once directly so the text is correct right after subscribing.
            OnChangeLanguage(languageManager);
        }

        private void OnDestroy()
        {
            // Checks HasInstance first, so unsubscribing does not go through Instance when no
            // manager exists.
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

        private void UpdateTexts()
        {
            // OnEnable runs before Start, so on the first refresh the component may not be cached
            // yet.
            if (_text == null)
            {
                _text = GetComponent<TextMeshPro>();
            }

            _text.SetText(LanguageManager.Instance.GetTextValue(LocalizedKey));
        }
    }
}
