/*
 * Tracks four secret flags in memory and mirrors each newly set one onto SecretView. Available is
 * true only once all four are set.
 */
using System;
using Zenject;

namespace Abandoned.Items
{
	public class SecretContoller:IInitializable, IDisposable
	{
		private readonly SecretView _view;

		private readonly bool[] _secrets = new bool[4];
		[Inject]
		public SecretContoller(SecretView view)
		{
			_view = view;
		}

		public void Initialize()
		{
			// Replays flags already set onto the view; a new instance starts with all four false.
			for (int i = 0; i < _secrets.Length; i++)
				if (_secrets[i])
					_view.Activate(i);
		}

		public void Dispose()
		{

		}

		public void Activate(int index)
		{
			// Indices outside 0–3 throw IndexOutOfRangeException.
			_secrets[index] = true;
			_view.Activate(index);
		}

		public bool Activated(int index)
		{
			return _secrets[index];
		}

		public bool Available()
		{
			return _secrets[0] && _secrets[1] && _secrets[2] && _secrets[3];
		}
	}

}
