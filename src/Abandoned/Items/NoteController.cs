/*
 * Opens the note view with the note found by uid, and closes it. An unknown uid throws in
 * NoteDataBase.Get.
 */
using Zenject;

namespace Abandoned.Items
{
	public class NoteController
	{
		private readonly NoteDataBase _notes;
		private readonly NoteView _view;

		[Inject]
		public NoteController(NoteDataBase notes, NoteView view)
		{
			_notes = notes;
			_view = view;
		}
		
		public void Open(string noteUid)
		{
			_view.Open(_notes.Get(noteUid));
		}

		public void Close()
		{
			_view.Close();
		}
	}
}
