/*
 * Wraps another Value and clamps both what it reads and what it writes to 0..1.
 */
using UnityEngine;

namespace Hundred.Elbenia {
	public class ValueClamped : Value {
		[SerializeField] Value input;

		public override float GetValue () {
			return Mathf.Clamp(input.Get(), 0f, 1f);
		}

		public override void SetValue (float value) {
			input.SetValue(Mathf.Clamp(value, 0f, 1f));
		}
	}
}
