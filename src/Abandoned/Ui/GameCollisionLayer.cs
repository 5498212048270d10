/*
 * Declares an empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;

namespace Abandoned.Ui
{
	public class GameCollisionLayer : MonoBehaviour
	{
	}
}
