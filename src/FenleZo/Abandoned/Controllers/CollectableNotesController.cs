namespace FenleZo.Abandoned.Controllers
{
    // Uids of the notes collected in this chapter; SavesManager saves and loads them.
    public class CollectableNotesController : Singleton<CollectableNotesController>
    {
        public string[] notes = new string[0];
    }
}
