/*
 * Lists the three chapters through their controllers and refreshes each one whenever the screen is
 * shown. A delete-progress button first opens a confirm panel that remembers the chapter id.
 * Confirming deletes that chapter's saves and refreshes the list. If the player is currently in
 * that chapter's scene, the matching loader scene is loaded.
 */
using Abandoned.Audio;
using FenleZo.Abandoned.Model.Managers;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace FenleZo.Abandoned.UI.Screens
{
    public class PlayScreen : BaseScreen
    {
        [Header("Chapters")]
        public ChapterPlayController chapterPlayController1;
        public ChapterPlayController chapterPlayController2;
        public ChapterPlayController chapterPlayController3;

        [Header("Delete saves confirm")]
        public GameObject deleteConfirmScreen;
        public LocalizedTextProUI deleteConfirmMessage;
        /// <summary>
        /// The chapter id chosen in DeleteConfirmShow and used by DeleteConfirmYes; it only changes
        /// when another confirm is opened.
        /// </summary>
        private int deleteSavesChapterId;

        void Start()
        {
            BackAction = MenuController.Instance.mainMenuScreen.ShowScreen;
        }

        protected override void BeforeShow()
        {
            UpdateUI();
        }

        private void UpdateUI()
        {
            chapterPlayController1.UpdateUI();
            chapterPlayController2.UpdateUI();
            chapterPlayController3.UpdateUI();
        }

        public void DeleteConfirmShow(int id)
        {
            AudioManager.Instance.ClickSound();
            deleteSavesChapterId = id;
            // The chapter id becomes the first key of the localized confirm message.
            deleteConfirmMessage.keys[0] = id.ToString();
            deleteConfirmScreen.SetActive(true);
        }

        public void DeleteConfirmNo()
        {
            AudioManager.Instance.ClickSound();
            deleteConfirmScreen.SetActive(false);
        }

        public void DeleteConfirmYes()
        {
            AudioManager.Instance.ClickSound();
            SavesManager.Instance.DeleteProgress(deleteSavesChapterId);
            deleteConfirmScreen.SetActive(false);
            // Refreshes the chapter controllers so the deleted progress shows at once.
            UpdateUI();
            string activeScene = SceneManager.GetActiveScene().name;
            // For example, deleting chapter 2 while in scene "ta2" loads "2ta2". Deleting from any
            // other scene keeps the current scene.
            if (activeScene == "ta" + deleteSavesChapterId)
            {
                SceneManager.LoadScene("2" + activeScene);
            }
        }
    }
}
