using Abandoned.Puzzles.Messages;

namespace FenleZo.Abandoned.Model.Managers
{
    // Each use opens the chapter's next hint in the message popup; the last one repeats.
    public class HintManager : Singleton<HintManager>
    {
        public string[] hints;

        [Zenject.Inject] private MessagesController messagesController;

        private int current;

        public void UseHint()
        {
            messagesController.Open(hints[current]);
            if (current < hints.Length - 1)
            {
                current++;
            }
        }
    }
}
