using UnityEngine;

namespace FenleZo
{
    // A number kept in PlayerPrefs under its key; 0 until first set.
    public class StorageValueInt
    {
        private readonly string key;

        public StorageValueInt(string key)
        {
            this.key = key;
        }

        public int value
        {
            get { return PlayerPrefs.GetInt(key); }
            set { PlayerPrefs.SetInt(key, value); }
        }
    }
}
