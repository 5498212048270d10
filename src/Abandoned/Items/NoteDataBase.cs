/*
 * Asset holding the notes, looked up by uid or by position. Both lookups throw rather than return
 * null on a miss.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

namespace Abandoned.Items
{
	[CreateAssetMenu(fileName = "Notes", menuName = "Abandoned/Notes")]
	public class NoteDataBase : ScriptableObject
	{
		[SerializeField] private Note[] _list;

		public Note Get(string uid)
		{			
			for (int i = 0, length = _list.Length; i < length; i++)
			{
				if(_list[i].Uid.Equals(uid))
					return _list[i];
			}
			throw new Exception(string.Format("Add item with id \"{0}\" to database.", uid));
		}
		
		public Note Get(int index)
		{			
			// Clamping leaves a valid index unchanged. With 3 notes, 1 passes, while 5 clamps to 2
			// and -1 clamps to 0, so both throw.
			if (index == Mathf.Max(0, Mathf.Min(index, _list.Length - 1)))
				return _list[index];

			throw new Exception(string.Format("Add item with id \"{0}\" to database.", index));
		}
	}
}
