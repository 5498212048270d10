/*
 * Declares a drag receiver: start, per-position updates, end, and an OnMouse flag.
 */
using UnityEngine;

namespace Abandoned.Items
{
	public interface IOnDragging
	{
		void OnDragging(Vector2 position);
		bool OnMouse { get; }
		void OnStartDragging();
		void OnEndDragging();
	}
}
