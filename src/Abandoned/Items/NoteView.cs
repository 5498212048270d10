/*
 * Shows a note by copying its heading and message into two text fields and activating the object;
 * Close only deactivates it, so the texts remain until the next Open.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Abandoned.Items
{
    public class NoteView : MonoBehaviour
    {
        [SerializeField] Text _heading = default;
        [SerializeField] Text _message = default;

        public void Open(Note note)
        {
            _heading.text = note.Heading;
            _message.text = note.Message;
            gameObject.SetActive(true);
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
