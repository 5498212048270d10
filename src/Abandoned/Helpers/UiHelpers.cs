/*
 * Button extension methods: Listen adds a click callback, optionally with an argument captured
 * when Listen runs, and Unlisten clears them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Abandoned.Helpers
{
	public static class UiHelpers
	{
		public static void Listen(this Button button, Action callback)
		{
			button.onClick.AddListener(()=> callback());
		}

		public static void Listen<T>(this Button button, Action<T> callback, T value)
		{
			button.onClick.AddListener(()=> callback(value));
		}
		
		public static void Unlisten(this Button button)
		{
			// This removes only listeners added from code, not ones set in the Inspector.
			button.onClick.RemoveAllListeners();
		}
	}
}
