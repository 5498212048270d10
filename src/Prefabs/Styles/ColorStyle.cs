/*
 * A serializable named style holding one colour, white by default.
 */
using System;
using UnityEngine;

namespace Prefabs.Styles {
    [Serializable]
    public class ColorStyle : Style {
        public Color color = Color.white;
    }
}
