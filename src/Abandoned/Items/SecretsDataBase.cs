/*
 * Asset of secret sprites returned by index; an index outside the array throws.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Abandoned.Items
{
	[CreateAssetMenu(fileName = "Secrets", menuName = "Abandoned/Secrets")]
	public class SecretsDataBase : ScriptableObject
	{
		[SerializeField]
		private Sprite[] _sprites;

		public Sprite Get(int index)
		{		
			return _sprites[index];
		}
	}
}
