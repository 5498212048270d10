using UnityEngine;

namespace Hundred.Elbenia {
	/// <summary>
	/// Maps the 2D distance to target onto 0..1 between minimum and maximum; e.g. min 0, max 10,
	/// distance 2.5 gives 0.25, or 0.75 when inverted.
	/// </summary>
	public class DistanceValue : Value {
		[SerializeField] float minimum = 0f;
		[SerializeField] float maximum = 10f;
		[SerializeField] bool clamped;
		[SerializeField] bool inverted;
		[SerializeField] Transform target;

		Transform cached;

		void Awake () {
			cached = transform;
		}

		public override float GetValue () {
			float value = Vector2.Distance(target.position, cached.position);
			value = (value - minimum) / (maximum - minimum);

			if ( inverted ) {
				value = 1f - value;
			}

			if ( clamped ) {
				return Mathf.Clamp(value, 0f, 1f);
			}

			return value;
		}

		public override void SetValue (float value) {
			Vector2 direction = (target.position - cached.position).normalized;

			// Places the target on the current line to it, value of the min..max span plus the
			// minimum away from this object.
			target.position = cached.position + (Vector3)(direction * (maximum - minimum) * value + direction * minimum);
		}

		void OnDrawGizmos () {
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere(transform.position, maximum);
		}
	}
}
