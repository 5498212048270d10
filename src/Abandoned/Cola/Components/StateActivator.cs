using UnityEngine;

namespace Abandoned.Cola.Components
{
	// Shows the on objects and hides the off objects while the value is non-zero, the reverse at zero.
	public class StateActivator : MonoBehaviour
	{
		public AbstractValue value;
		public GameObject[] on;
		public GameObject[] off;

		private void Update()
		{
			Check();
		}

		public void Check()
		{
			if (value == null)
				return;

			var state = value.Value != 0;
			foreach (var item in on)
				item.SetActive(state);
			foreach (var item in off)
				item.SetActive(!state);
		}
	}
}
