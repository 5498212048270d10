using UnityEngine;

namespace FenleZo
{
    // A flag kept in PlayerPrefs under its key as 1 or 0; false until first set.
    public class StorageValueBool
    {
        private readonly string key;

        public StorageValueBool(string key)
        {
            this.key = key;
        }

        public bool value
        {
            get { return PlayerPrefs.GetInt(key) != 0; }
            set { PlayerPrefs.SetInt(key, value ? 1 : 0); }
        }
    }
}
