/*
 * A serializable base giving each entry the name PrefabStyles matches lookups against.
 */
using System;

namespace Prefabs.Styles.Constructors {
    [Serializable]
    public abstract class StyleConstructor {
        public string name;

    }
}
