using System;
using DG.Tweening;

namespace Abandoned
{
	[Serializable]
	public class AnimationEasedSettings
	{
		public float Duration;
		public float Delay;
		public Ease Ease;
	}
}
