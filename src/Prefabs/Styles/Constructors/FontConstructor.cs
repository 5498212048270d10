/*
 * A serializable named entry pairing a font with its sizes, which PrefabStyles selects by aspect.
 */
using System;
using UnityEngine;

namespace Prefabs.Styles.Constructors {
    [Serializable]
    public class FontConstructor : StyleConstructor {
        public Font  font;
        public int[] sizes;
    }
}
