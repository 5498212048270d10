/*
 * A serializable resolved text style with a font, background and text colours, and a font size
 * defaulting to 20.
 */
using System;
using UnityEngine;

namespace Prefabs.Styles {
    [Serializable]
    public class TextStyle : Style {
        public Font  font;
        public Color background = Color.black;
        public Color color = Color.white;
        public int   size = 20;
    }
}
