/*
 * Base for components that expose a float through GetValue and SetValue; Get forwards to GetValue
 * unless overridden.
 */
using UnityEngine;

namespace Hundred.Elbenia {
	public abstract class Value : MonoBehaviour {
		public abstract void SetValue (float value);

		public abstract float GetValue ();

		public virtual float Get() {
			return GetValue();
		}
	}
}
