/*
 * Keeps inspector-assigned references to the settings installer and the font settings, reachable
 * through the singleton instance.
 */
using UnityEngine;
using FenleZo.Abandoned.UI;
using FenleZo.Abandoned.Settings;

namespace FenleZo.Abandoned.Model.Managers
{
    public class SettingsManager : Singleton<SettingsManager>
    {
        public global::Abandoned.AbandonedSettingsInstaller settings;
        public FontSettings fontSettings;
    }
}
