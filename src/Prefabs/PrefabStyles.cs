/*
 * Gives static, name-based access to the font and text styles defined in a Styles asset loaded
 * from Resources. Text builds a TextStyle from its constructor, resolving the font through Font.
 * It picks the size by aspect ratio. Both caches are static and fill on first use, so later
 * changes to the asset are not seen.
 */
using UnityEngine;
using Utils;
using Prefabs.Styles;
using System.Collections.Generic;

namespace Prefabs {
	[CreateAssetMenu(menuName="Coloring/Styles", fileName="Styles.asset", order=1)]
	public class PrefabStyles : ScriptableObject {
		public Prefabs.Styles.Constructors.FontConstructor[] fontConstructors;
		public Prefabs.Styles.Constructors.TextStyleConstructor[] textConstructors;

		private static Dictionary<string, Prefabs.Styles.TextStyle>       textStyles             = new Dictionary<string, Prefabs.Styles.TextStyle>();
		private static Dictionary<string, Prefabs.Styles.Constructors.FontConstructor> cachedFontConstructors = new Dictionary<string, Prefabs.Styles.Constructors.FontConstructor>();

		private static PrefabStyles instance;

		/// <summary>
		/// This expects an asset named Styles in a Resources folder; without one, Instance()
		/// returns null and the lookups below throw.
		/// </summary>
		private static PrefabStyles Instance () {
			if (instance == null) {
				instance = Resources.Load<PrefabStyles>("Styles");
			}

			return instance;
		}

		public static Prefabs.Styles.Constructors.FontConstructor Font (string name) {
			//Check if same font has been used previously
			if (cachedFontConstructors.ContainsKey(name)) {
				return cachedFontConstructors[name];
			}

			Prefabs.Styles.Constructors.FontConstructor[] fonts = Instance().fontConstructors;
			for (int i = 0, l = fonts.Length; i < l; i++) {
				if (fonts[i].name.Equals(name)) {
					cachedFontConstructors[name] = fonts[i];
					return fonts[i];
				}
			}

			// A miss is not cached, so each unknown name searches the array again.
			return null;
		}

		public static Prefabs.Styles.TextStyle Text(string name) {

			//Check if same style has been used previously
			if (textStyles.ContainsKey(name)) {
				return textStyles[name];
			}

			Prefabs.Styles.Constructors.TextStyleConstructor[] constructors = Instance().textConstructors;
			for (int i = 0, l = constructors.Length; i < l; i++) {
				if (constructors[i].name.Equals(name)) {
					//Create a new style
					Prefabs.Styles.TextStyle style = new Prefabs.Styles.TextStyle();
					style.name = name;
					style.background = constructors[i].background;
					style.color = constructors[i].color;
					// The constructor's font name must match a font constructor: Font returns null
					// otherwise, and font.font then throws.
					Prefabs.Styles.Constructors.FontConstructor font = Font(constructors[i].font);
					style.font = font.font;
					if (AspectRatioUtils.ZippedAspect() == Enums.AspectRatio.Super16x9) {
						// With one size, 1 % 1 = 0 falls back to the first entry; sizes must not
						// be empty in either branch.
						style.size = font.sizes[1 % font.sizes.Length];
					} else {
						style.size = font.sizes[0];
					}
					textStyles[name] = style;
					return style;
				}
			}

			return null;
		}
	}
}
