namespace Abandoned.Controllers
{
	public enum TransitionType
	{
		Instant,
		Teleportation,
		Swap
	}
}
