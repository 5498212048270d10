/*
 * A serializable entry holding two colours and the name of the font constructor that PrefabStyles
 * resolves.
 */
using System;
using UnityEngine;

namespace Prefabs.Styles.Constructors {
    [Serializable]
    public class TextStyleConstructor : StyleConstructor {
        public Color color;
        public Color background;
        public string font;
    }
}
