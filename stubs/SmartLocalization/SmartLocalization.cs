// Stand-in for SmartLocalization: a LanguageManager reading the shipped language texts (Resources/Localization/<code>, flat JSON).
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace SmartLocalization
{
    public delegate void ChangeLanguageEventHandler(LanguageManager languageManager);

    public class SmartCultureInfo
    {
        public string languageCode;

        public SmartCultureInfo(string languageCode)
        {
            this.languageCode = languageCode;
        }
    }

    public class LanguageManager
    {
        private static LanguageManager instance;
        private Dictionary<string, string> texts = new Dictionary<string, string>();

        public event ChangeLanguageEventHandler OnChangeLanguage;

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    // Unlike the real LanguageManager, this instance is bound to Engine.Reset:
                    // OnReset drops it, so the next access builds a new one with English loaded
                    // and none of the earlier OnChangeLanguage handlers.
                    Engine.OnReset -= Drop;
                    Engine.OnReset += Drop;
                    instance = new LanguageManager { CurrentlyLoadedCulture = new SmartCultureInfo("en") };
                    instance.Load("en");
                }
                return instance;
            }
        }

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        private static void Drop()
        {
            instance = null;
        }

        private bool Load(string code)
        {
            TextAsset asset = Resources.Load<TextAsset>("Localization/" + code);
            if (asset == null)
            {
                Debug.LogError("LanguageManager: no texts for language " + code);
                return false;
            }
            texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text) ?? new Dictionary<string, string>();
            CurrentlyLoadedCulture = new SmartCultureInfo(code);
            return true;
        }

        public void ChangeLanguage(string code)
        {
            if (Load(code))
            {
                OnChangeLanguage?.Invoke(this);
            }
        }

        public string GetTextValue(string key)
        {
            return key != null && texts.TryGetValue(key, out string value) ? value : null;
        }
    }
}
