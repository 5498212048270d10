using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.Styles.Behaviours {
	/// <summary>
	/// Applies a named text style from PrefabStyles to an optional background Image and label
	/// whenever the object is enabled or refreshed.
	/// </summary>
	public class TextStyleBehaviour : MonoBehaviour {

		[SerializeField] public Image background;
		[SerializeField] public Text label;
		[SerializeField] private string textStyle;
		private TextStyle style;

		void OnEnable () {
			// For an unknown name Text returns null, and the assignments below throw if their
			// targets are set.
			style = PrefabStyles.Text(textStyle);

			if (background != null) {
				background.color = style.background;
			}
			if (label != null) {
				label.color = style.color;
				label.font = style.font;
				label.fontSize = style.size;
			}
		}

		/// <summary>
		/// An empty name keeps the current style; OnEnable is called directly because SetActive
		/// raises it only if the object was inactive.
		/// </summary>
		public void Refresh (string name = "") {
			if (!string.IsNullOrEmpty(name)) {
				textStyle = name;
			}

			this.gameObject.SetActive(true);
			OnEnable();
		}

		public void Disable () {
			this.gameObject.SetActive(false);
		}

		public void Set (string text) {
			label.text = text;
			Refresh(string.Empty);
		}

		public void Set (string text, string style) {
			label.text = text;
			Refresh(style);
		}


	}	
}
