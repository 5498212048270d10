/*
 * Checks texts and text-bearing UI of the running game: notes, secrets, message popups, language
 * switching and a formatted confirmation line. Each test calls Game.Start, takes controllers from
 * Game.Get and finds UI objects by path. It then checks their text, activity and colors after
 * running engine time. The language state is read back through Lang, the code of the currently
 * loaded culture.
 */
using System;
using Abandoned.Items;
using Abandoned.Puzzles.Messages;
using FenleZo.Abandoned.Model.Managers;
using SmartLocalization;
using TMPro;
using Ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class TextsTests
    {
        static string Lang => LanguageManager.Instance.CurrentlyLoadedCulture.languageCode;

        /// <summary>
        /// One frame passes between press and release, and 0.1 s runs afterwards before anything is
        /// checked.
        /// </summary>
        static void Press(GameObject button)
        {
            Engine.Press(button, button.transform.position);
            Engine.Step();
            Engine.Release(button, button.transform.position);
            Engine.Run(0.1f);
        }

        [Fact]
        public void NoteOpensFilledClosesAndUnknownUidThrows()
        {
            Game.Start();
            var notes = Game.Get<NoteController>();
            notes.Open("note_2");
            var note = Game.Find("UI/Screen/Note");
            Assert.Equal("Letter", note.transform.Find("Heading").GetComponent<Text>().text);
            Assert.Equal("Look under the stairs.", note.transform.Find("Message").GetComponent<Text>().text);
            notes.Close();
            Assert.False(note.activeSelf);
            // Assert.Throws needs the exact type, so an unknown uid must raise Exception itself,
            // not a subclass of it.
            Assert.Throws<Exception>(() => notes.Open("note_9"));
        }

        [Fact]
        public void SecretsFadeInAndAreAvailableOnceAllFound()
        {
            Game.Start();
            var secrets = Game.Get<SecretContoller>();
            // Cell "Secret2" belongs to index 1, and it stays hidden until that secret is
            // activated.
            var cell = Game.Find("UI/Screen/Secrets").transform.Find("Secret2").GetComponent<Image>();
            Assert.False(cell.gameObject.activeSelf);
            secrets.Activate(1);
            Assert.True(cell.gameObject.activeSelf && secrets.Activated(1) && !secrets.Activated(0));
            // The cell fades in: it is partway at 0.5 s and fully white by 1.05 s.
            Engine.Run(0.5f);
            Assert.InRange(cell.color.a, 0.1f, 0.9f);
            Engine.Run(0.55f);
            Assert.Equal(Color.white, cell.color);
            secrets.Activate(0);
            secrets.Activate(3);
            // With 0, 1 and 3 active the secrets are not available, and adding 2 completes the
            // set.
            Assert.False(secrets.Available());
            secrets.Activate(2);
            Assert.True(secrets.Available());
            // Injecting the database again hides the cells until Initialize shows the activated
            // ones.
            Game.Find("UI/Screen/Secrets").GetComponent<SecretView>().Inject(Game.Get<SecretsDataBase>());
            Assert.False(cell.gameObject.activeSelf);
            secrets.Initialize();
            Assert.True(cell.gameObject.activeSelf);
        }

        [Fact]
        public void MessagesPageCloseReopenRedrawAndSave()
        {
            Game.Start();
            var messages = Game.Get<MessagesController>();
            var popup = Game.Get<MessagesUi>().transform;
            var overlay = popup.Find("Overlay").GetComponent<SpriteRenderer>();
            var text = popup.Find("Text").GetComponent<TextMeshPro>();
            GameObject next = popup.Find("Next").gameObject, previous = popup.Find("Previous").gameObject;
            // A single message opens with a black overlay at 0.4 alpha and with neither page
            // button shown.
            messages.Open("message_1");
            Engine.Run(0.5f);
            Assert.Equal(new Color(0, 0, 0, 0.4f), overlay.color);
            Assert.Equal("The door is locked. There must be a key somewhere.", text.text);
            Assert.False(next.activeSelf || previous.activeSelf);
            // Opening a second message adds a page and shows it, with only Previous available.
            messages.Open("message_2");
            Engine.Run(0.5f);
            Assert.Equal("Something is scratched on the wall.", text.text);
            Assert.True(previous.activeSelf && !next.activeSelf);
            Press(previous);
            Assert.Equal("The door is locked. There must be a key somewhere.", text.text);
            Assert.True(next.activeSelf && !previous.activeSelf);
            Press(next);
            Assert.Equal("Something is scratched on the wall.", text.text);
            // Reopening message_1 jumps back to its page, and the saved list still holds two uids.
            messages.Open("message_1");
            Engine.Run(0.5f);
            Assert.True(next.activeSelf && !previous.activeSelf);
            // Changing the language redraws the open page at once.
            LocaleManager.Instance.SetLanguage("ru");
            Assert.Equal("Дверь заперта. Где-то должен быть ключ.", text.text);
            // Close starts a fade, and the popup stays active until about 0.3 s later.
            Press(popup.Find("Close").gameObject);
            Assert.True(popup.gameObject.activeSelf && overlay.color.a < 0.4f);
            Engine.Run(0.3f);
            Assert.False(popup.gameObject.activeSelf);
            Game.Get<MessagesDataBase>().Save();
            // The opened uids are saved joined by commas and load back in the same order.
            Assert.Equal("message_1,message_2", PlayerPrefs.GetString("MessagesDataBase"));
            var loaded = new MessagesDataBase();
            loaded.Load();
            Assert.Equal(new[] { "message_1", "message_2" }, loaded.Messages);
        }

        [Fact]
        public void LanguagesCycleAndTextsFollow()
        {
            Game.Start();
            var go = new GameObject("Title");
            go.AddComponent<TextMeshPro>();
            go.AddComponent<LocalizedTextPro>().LocalizedKey = "title";
            // A step lets the new component apply its key before the text is read.
            Engine.Step();
            var text = go.GetComponent<TextMeshPro>();
            Assert.Equal("Menu", text.text);
            var languages = Game.Get<LocalizationManager>();
            languages.Next();
            Assert.Equal("Меню", text.text);
            // Two Next calls return to "en", so the cycle holds two languages here, and Previous
            // walks back through them.
            languages.Next();
            Assert.Equal("en", Lang);
            languages.Previous();
            Assert.Equal("ru", Lang);
            languages.Previous();
            Assert.Equal("Menu", text.text);
            var changes = 0;
            // Setting a language fires onChange once.
            LocaleManager.Instance.onChange.AddListener(() => changes++);
            LocaleManager.Instance.SetLanguage("ru");
            Assert.Equal(("ru", 1, "Меню"), (Lang, changes, text.text));
        }

        [Fact]
        public void UiTextShowsItsKeyFormattedWithItsKeys()
        {
            Game.Start();
            SavesManager.Instance.SaveProgress();
            Game.Click("UI/Screen/MenuButton");
            Game.Click("UI/Menu/MainMenu/view/Play");
            Game.Click("UI/Menu/Play/view/Chapter1/Delete");
            var message = Game.Find("UI/Menu/Play/view/DeleteConfirm/Message").GetComponent<TextMeshProUGUI>();
            // The message is the key's text with the chapter number filled in.
            Assert.Equal("Delete the progress of chapter 1?", message.text);
        }
    }
}
