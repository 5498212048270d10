/*
 * Keeps the ordered list of message keys the player has seen and remembers the last key added.
 * Save writes the list to PlayerPrefs as one comma-joined string and Load splits it back, so keys
 * must not contain commas or they come back as separate entries. Last is held in memory only.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Abandoned.Puzzles.Messages
{
  public class MessagesDataBase
  {
    public MessagesDataBase()
    {
      Messages = new List<string>();
    }

    public List<string> Messages { get; set; }
    public string Last { get; private set; }

    public void Save()
    {
      // An empty list writes nothing, so an earlier saved value stays in PlayerPrefs.
      if (Messages.Count > 0)
      {
        var builder = new StringBuilder();
        foreach (var message in Messages)
        {
          builder.Append(message).Append(",");
        }

        // Removes the trailing comma, so keys a and b are saved as "a,b".
        builder.Remove(builder.Length - 1, 1);
        PlayerPrefs.SetString("MessagesDataBase", builder.ToString());
      }
    }

    public void Load()
    {
      var value = PlayerPrefs.GetString("MessagesDataBase", string.Empty);
      if (!string.IsNullOrEmpty(value))
      {
        // Load replaces the whole list; a missing or empty saved value leaves the current list as
        // it is.
        Messages = new List<string>(value.Split(','));
      }
    }

    public void Add(string message)
    {
      Last = message;
      if (!Messages.Contains(message))
      {
        Messages.Add(message);
      }
    }
  }
}
