/*
 * Holds one float that can start random, follow an input each frame, and wrap or clamp on every
 * write.
 */
using UnityEngine;

namespace Hundred.Elbenia {
	public class VariableValue : Value {
		[SerializeField] Value input = null;
		[SerializeField] float value = 0f;
		[SerializeField] bool randomize = false;
		[SerializeField] bool cycle = false;
		[SerializeField] bool clamp = true;


		public void Start () {
			if ( randomize ) {
				value = Random.Range(0f, 1f);
			}
			// The starting value goes through SetValue so it gets the same wrapping and clamping
			// as later writes.
			SetValue(value);
		}

		void Update () {
			if ( input != null ) {
				SetValue(input.Get());
			}
		}

		public override float GetValue () {
			return value;
		}

		/// <summary>
		/// With cycle on, 2.5 becomes 0.5, and -1.25 becomes -0.25 then 0.75; with clamp also on,
		/// the result stays inside 0..1.
		/// </summary>
		public override void SetValue (float value) {
			// Cycle wraps above 1 and below -1 by modulo; exactly 1 stays 1.
			this.value = cycle ?
				value > 1f || value < -1f ? value % 1f : value :
				value;
			
			if ( cycle && this.value < 0f ) {
				// One lap brings the remaining -1..0 into 0..1.
				this.value += 1f;
			}

			if ( clamp ) {
				this.value = Mathf.Clamp(this.value, 0f, 1f);
			}
		}
	}
}
