using UnityEngine;
using System;

namespace Hundred.Elbenia {
	/// <summary>
	/// Fraction of the day elapsed, counted from the local clock at start and advanced by frame
	/// time.
	/// </summary>
	public class RealtimeValue : Value {
		float seconds = 0f;
		
		// Use this for initialization
		void Start () {
			// Whole seconds only; 12:00:00 gives 43200, read back as 0.5.
			seconds = (int) (DateTime.Now.TimeOfDay.TotalSeconds % 86400);
		}
		
		// Update is called once per frame
		void Update () {
			seconds += Time.deltaTime;
		}

		public override float GetValue () {
			return seconds / 86400;
		}
	
		public override void SetValue (float value) {

		}
	}
}
