/*
 * Counts how many times the input enters the threshold, stopping at count, and reports current /
 * count, so three entries out of four read 0.75.
 */
using UnityEngine;
using Hundred.Elbenia;
using Elbenia.Components;

namespace Hundred.Stages {
	public class ValueCounter : Value {
		[SerializeField] Threshold threshold;
		[SerializeField] Value input;
		[SerializeField] private int count = 0;
		private int current = 0;

		float previous = 0f;

		public override float GetValue () {
			return (float) current / count;
		}

		public override void SetValue (float value) {
	
		}

		void Update () {
			if ( current < count ) {
				float value = input.Get();

				// previous changes only when the in/out state flips, so a value staying inside
				// adds one, not one per frame.
				if (threshold.In(value) != threshold.In(previous)) {
					previous = value;
					if ( threshold.In(value) ) {
						current++;
					}
				
				}
			}
		}
	}
}
