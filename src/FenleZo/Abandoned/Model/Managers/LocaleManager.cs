/*
 * Switches SmartLocalization's language by code, then invokes onChange, so listeners run only
 * after the switch.
 */
using SmartLocalization;
using UnityEngine.Events;

namespace FenleZo.Abandoned.Model.Managers
{
    public class LocaleManager : Singleton<LocaleManager>
    {
        public UnityEvent onChange = new UnityEvent();

        public void SetLanguage(string code)
        {
            LanguageManager.Instance.ChangeLanguage(code);
            onChange.Invoke();
        }
    }
}
