using UnityEngine;

namespace Abandoned.Controllers
{
	public class Location : MonoBehaviour
	{
		public string identifier;
	}
}
