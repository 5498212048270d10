/*
 * Follows the wrapped value with lag and overshoot. State advances on each read, not each frame.
 * Writes pass straight through.
 */
using UnityEngine;

namespace Hundred.Elbenia {
	public class ValueDamper : Value {
		[SerializeField] Value value;
		[SerializeField] float damper = 0.1f;
		[SerializeField] float friction = 0.1f;

		float current;
		float speed;

		public override float GetValue () {
			// Speed gains ±damper toward the target and then decays by 5%, so current can swing
			// past the target before turning back.
			speed = (speed + Mathf.Sign(
				value.Get() - current
			) * damper) * 0.95f;
			current += speed * friction;

			return current;
		}

		public override void SetValue (float value) {
			this.value.SetValue(value);
		}
	}
}
