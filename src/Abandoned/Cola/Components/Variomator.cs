using System;
using Spine.Unity;
using UnityEngine;

namespace Abandoned.Cola.Components
{
	// Plays one named animation out of its set and reports which.
	public class Variomator : MonoBehaviour
	{
		public SaveGuid guid = new SaveGuid();
		public SkeletonAnimation skeletonAnimation;
		public string[] animations;

		public string CurrentAnimation { get; private set; }

		public void SetVarioState(string name)
		{
			if (Array.IndexOf(animations, name) < 0)
				return;

			skeletonAnimation.AnimationState.SetAnimation(0, name, true);
			CurrentAnimation = name;
		}
	}
}
