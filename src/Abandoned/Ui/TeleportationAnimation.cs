using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Abandoned.Ui
{
	// Covers the screen with a black fade while the camera jumps, then uncovers it.
	public class TeleportationAnimation : MonoBehaviour
	{
		[SerializeField] private Image _image;
		[SerializeField] private float _duration = 1f;

		// Time until the screen is covered.
		public float Delay
		{
			get { return _duration * 0.5f; }
		}

		public void Play()
		{
			_image.gameObject.SetActive(true);
			_image.color = Color.clear;
			_image.DOColor(Color.black, Delay);
			_image.DOColor(Color.clear, _duration - Delay).SetDelay(Delay).OnComplete(Hide);
		}

		private void Hide()
		{
			_image.gameObject.SetActive(false);
		}
	}
}
