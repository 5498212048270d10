/*
 * Shows collected messages one at a time in MessagesUi and lets the player page through them. Open
 * records the key, ignoring duplicates, jumps to the most recently added key and shows its
 * localized text. OnNext and OnPrevious step through the list and wrap around at either end.
 * Refresh shows or hides the next and previous controls according to the position in the list. A
 * locale change re-sets the current text through the same lookup.
 */
using Ui;
using FenleZo;
using FenleZo.Abandoned.Model.Managers;
using SmartLocalization;
using System;

namespace Abandoned.Puzzles.Messages
{
  public class MessagesController
  {
    private int _current;
    private readonly MessagesUi _view;
    private readonly MessagesDataBase _db;
    private readonly LocalizationManager _localization;

    private string currentKey;

    public MessagesController(MessagesUi view, MessagesDataBase db, LocalizationManager localization)
    {
      D.Log("UI", view);
      _view = view;
      _db = db;
      _localization = localization;
      _view.Listen(OnNext, OnPrevious, OnClose);
      // Locale changes re-translate the open message, since only keys are stored and text is
      // resolved on each display.
      Singleton<LocaleManager>.Instance.onChange.AddListener(UpdateText);
    }

    private void UpdateText()
    {
      // Skips the update when the index is outside the list, for example when no message has been
      // shown yet.
      if(_current < 0 || _current > _db.Messages.Count - 1)
      {
        return;
      }
      _view.Set(LanguageManager.Instance.GetTextValue(_db.Messages[_current]));
      Refresh();
    }

    public bool IsOpened => _view.gameObject.activeSelf;

    public void Open(string key)
    {
      D.Log("Open", key);
      _db.Add(key);
      _view.Open();
      // For a key already in the list, IndexOf finds its old slot, so reopening an earlier message
      // shows it where it is rather than at the end.
      _current = _db.Messages.IndexOf(_db.Last);
      _view.Set(LanguageManager.Instance.GetTextValue(_db.Last));
      Refresh();
    }

    private void Refresh()
    {
      var count = _db.Messages.Count;
      // Example with 3 messages: index 0 shows only next, index 2 shows only previous, index 1
      // shows both; with a single message both are hidden.
      if (count == 1)
      {
        _view.SetNext(false);
        _view.SetPrevious(false);
      }
      else
      {
        if (_current == count - 1)
        {
          _view.SetNext(false);
          _view.SetPrevious(true);
        }
        else
        {
          if (_current == 0)
          {
            _view.SetNext(true);
            _view.SetPrevious(false);
          }
          else
          {
            _view.SetNext(true);
            _view.SetPrevious(true);
          }
        }
      }
    }

    private void OnNext()
    {
      // Wraps from the last index back to 0; with 3 messages, index 2 goes to 0.
      _current = (_current + 1) % _db.Messages.Count;
      _view.Set(LanguageManager.Instance.GetTextValue(_db.Messages[_current]));
      Refresh();
    }

    private void OnPrevious()
    {
      // Wraps from index 0 to the last index.
      _current = _current - 1 < 0 ? _db.Messages.Count - 1 : _current - 1;
      _view.Set(LanguageManager.Instance.GetTextValue(_db.Messages[_current]));
      Refresh();
    }

    private void OnClose()
    {
      _view.Close();
    }

    public void UpdateTexts()
    {
    }
  }
}
