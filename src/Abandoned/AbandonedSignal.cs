using Zenject;

namespace Abandoned
{
	public static class AbandonedSignal
	{
		public class OnLocationSwap : Signal<OnLocationSwap> {}
	}
}
