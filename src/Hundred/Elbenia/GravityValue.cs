/*
 * Each read adds gravity × 0.001 to an offset that enabling resets to zero, then returns input
 * plus offset clamped to 0..1; writes are ignored.
 */
using UnityEngine;

namespace Hundred.Elbenia {
	public class GravityValue : Value {
		[SerializeField] float gravity = 1f;
		[SerializeField] Value input;
		float previous;

		void  OnEnable () {
			previous = 0f;
		}
	
		public override float GetValue () {
			previous += gravity * 0.001f;
			return Mathf.Clamp(input.Get() + previous, 0f, 1f);
		}

		public override void SetValue (float value) {
		}
	}
}
