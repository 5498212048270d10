using System;

namespace Abandoned.Cola
{
	// Serialized key under which a value is saved.
	[Serializable]
	public class SaveGuid
	{
		public string Value;
	}
}
