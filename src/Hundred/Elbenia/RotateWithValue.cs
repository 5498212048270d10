/*
 * Each frame sets the local Euler angles to axis × value × -multiplier, so 0.25 with the defaults
 * gives -90 degrees about z.
 */
using UnityEngine;

namespace Hundred.Elbenia {
	public class RotateWithValue : MonoBehaviour {	
		[SerializeField] Value value;
		[SerializeField] Vector3 axis = new Vector3(0f, 0f, 1f);
		[SerializeField] float multiplier = 360f;

		Transform cachedTransform;

		void OnEnable () {
			cachedTransform = transform;
		}

		void Update () {
			cachedTransform.localEulerAngles = axis * value.GetValue() * -multiplier;
		}

		/// <summary>
		/// This runs the same rotation in the editor, first caching the transform in case OnEnable
		/// has not run yet.
		/// </summary>
		void OnDrawGizmosSelected () {
			if ( cachedTransform == null ) {
				OnEnable();
			}

			Update();
		}
	}
}
