using System;
using DG.Tweening;
using UnityEngine;

namespace Abandoned.Controllers
{
	// Moves to a location of the scene by its identifier and keeps it as the current one.
	public class TransitionManager
	{
		private readonly TransitionsView _view;

		public Location Current { get; private set; }

		public TransitionManager(TransitionsView view)
		{
			_view = view;
		}

		public void Translate(Location from, string identifier, TransitionType type)
		{
			var to = Array.Find(UnityEngine.Object.FindObjectsOfType<Location>(true), l => l.identifier == identifier);
			if (to == null)
			{
				Debug.LogError("No location \"" + identifier + "\"");
				return;
			}

			Current = to;
			switch (type)
			{
				case TransitionType.Instant:
					_view.Instant(to);
					break;
				case TransitionType.Teleportation:
					_view.Teleport(to);
					break;
				case TransitionType.Swap:
					_view.Swap(to);
					break;
			}
		}

		[Serializable]
		public class Settings
		{
			public float duration;
			public Ease ease;
		}
	}
}
