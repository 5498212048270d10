/*
 * Snaps another Value to the nearest multiple of 1/step. While the button's Interacting() equals
 * buttonActiveState, it records the input and its rounded value. Otherwise it eases the input to
 * the rounded value over time seconds and then keeps writing it. With step 10, 0.47 snaps to 0.5.
 */
using UnityEngine;
using Elbenia.Components;
using DG.Tweening;

namespace Hundred.Elbenia {
	public class GridValue : MonoBehaviour {
		[SerializeField] Value input;
		[SerializeField] float step = 10f;
		[SerializeField] float time = 0.5f;
		[SerializeField] Interactable button;
		[SerializeField] bool buttonActiveState;

		float timer;
		float previous;
		float rounded;

		void Start () {
			previous = input.Get();
			rounded = Mathf.Round(previous * step) / step;
		}

		// Update is called once per frame
		void Update () {
			if ( button != null && button.Interacting() == buttonActiveState ) {
				previous = input.Get();
				timer = time;
				rounded = Mathf.Round(previous * step) / step;
			} else if ( timer > 0f ) {
				timer -= Time.deltaTime;
				input.SetValue(Mathf.Lerp(previous, rounded, (time - timer) / time));
			} else {
				input.SetValue(rounded);
			}
		}
	}
}
