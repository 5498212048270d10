using Abandoned.Items;

namespace Abandoned.Controllers
{
	public class InputController
	{
		// Lets go of the object being dragged.
		public void Release(IOnDragging dragging)
		{
			dragging.OnEndDragging();
		}
	}
}
