using System;
using UnityEngine;

namespace Abandoned.Cola.Components
{
	// Shows one named sprite out of its set and reports its name.
	public class MultivariantSprite : MonoBehaviour
	{
		public SaveGuid guid = new SaveGuid();
		public SpriteRenderer spriteRenderer;
		public Sprite[] sprites;

		public string CurrentSprite
		{
			get { return spriteRenderer.sprite == null ? null : spriteRenderer.sprite.name; }
		}

		public void SetMultivariantState(string name)
		{
			var sprite = Array.Find(sprites, s => s.name == name);
			if (sprite != null)
				spriteRenderer.sprite = sprite;
		}
	}
}
