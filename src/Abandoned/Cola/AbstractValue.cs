using UnityEngine;
using Zenject;

namespace Abandoned.Cola
{
	// Base of the game's values; SaveValue announces that a value changed.
	public abstract class AbstractValue : MonoBehaviour
	{
		public class SaveValueSignal : Signal<SaveValueSignal, AbstractValue> {}

		public static readonly SaveValueSignal SaveValue = new SaveValueSignal();

		public SaveGuid guid = new SaveGuid();

		public abstract double Value { get; set; }
	}
}
