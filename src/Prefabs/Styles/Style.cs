/*
 * A serializable base giving each built style the name it is cached under.
 */
using System;

namespace Prefabs.Styles {
    [Serializable]
    public abstract class Style {
        public string name;
    }
}
