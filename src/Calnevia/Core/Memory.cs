/*
 * Component that stores float values by name in a dictionary; Set adds or overwrites an entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Calnevia.Core
{
    public class Memory : MonoBehaviour
    {
        private Dictionary<string, float> database = new Dictionary<string, float>();

        /// <summary>
        /// Throws KeyNotFoundException for a name that was never Set, so call Has first when
        /// unsure.
        /// </summary>
        public float Get(string name) => database[name];

        public void Set(string name, float value) => database[name] = value;

        public bool Has(string name) => database.ContainsKey(name);

        public void Load()
        {
        }

        public void Save()
        {
        }
    }
}
