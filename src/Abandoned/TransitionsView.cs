/*
 * Moves the camera to a Location and activates it. Instant jumps at once, Teleport plays the
 * teleport animation and jumps after its delay, and Swap tweens with the configured duration and
 * ease. Teleport and Swap fire OnLocationSwap when the camera arrives, while Instant fires
 * nothing.
 */
using Abandoned.Controllers;
using Abandoned.Ui;
using DG.Tweening;
using UnityEngine;
using Zenject;
using Debug = System.Diagnostics.Debug;

namespace Abandoned
{
	public class TransitionsView : MonoBehaviour
	{
		[Inject]
		Ui.TeleportationAnimation teleportationAnimation;
		
		[Inject]
		Camera camera;

		private TransitionManager.Settings settings;
		/// <summary>
		/// This keeps the camera 5 units back on z, so a location at (10, 2, 0) puts the camera at
		/// (10, 2, -5).
		/// </summary>
		private Vector3 cameraOffset = new Vector3(0, 0 , -5);
		private AbandonedSignal.OnLocationSwap onLocationSwap;
		
		
		 public bool IsTranslating
		 {
			get { return false; }
		 }

		[Inject]
		public void Constructor(TransitionManager.Settings settings, AbandonedSignal.OnLocationSwap onLocationSwap)
		{
			this.settings = settings;
			this.onLocationSwap = onLocationSwap;

			// Zenject runs inject methods after filling inject fields, so Camera.main replaces the
			// injected camera.
			camera = Camera.main;
		}

		public void Instant(Location location)
		{
			camera.transform.position = location.transform.position + cameraOffset;
			location.gameObject.SetActive(true);
		}
		
		public void Teleport(Location location)
		{
			location.gameObject.SetActive(true);
			teleportationAnimation.Play();

			// The 0.01-second move, started after the animation's Delay, makes the position change
			// almost instant.
			camera.transform
				.DOMove(location.transform.position + cameraOffset, 0.01f)
				.SetDelay(teleportationAnimation.Delay)
				.OnComplete(onLocationSwap.Fire);
		}

		public void Swap(Location location)
		{
			location.gameObject.SetActive(true);
			camera.transform
				.DOMove(location.transform.position + cameraOffset, settings.duration)
				.SetEase(settings.ease)
				.OnComplete(onLocationSwap.Fire);
		}
	}
}
