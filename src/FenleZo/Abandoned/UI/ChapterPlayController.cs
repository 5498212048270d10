/*
 * UpdateUI picks play or buy from a PlayerPrefs unlock flag, and shows delete only when
 * SavesManager reports saves for the chapter. Buy passes the chapter to PurchaseManager, and
 * UnlockDone sets the flag and then refreshes the buttons.
 */
using FenleZo.Abandoned.Model.Managers;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace FenleZo.Abandoned.UI
{
    // One chapter on the play screen: chapter 1 is open, the others once bought.
    public class ChapterPlayController : MonoBehaviour
    {
        public int chapterId;
        public GameObject playButton;
        public GameObject buyButton;
        public GameObject deleteButton;

        private StorageValueBool Unlocked
        {
            // A fresh wrapper is made on each read; chapterId 3 uses the key chapter_unlocked_3.
            get { return new StorageValueBool("chapter_unlocked_" + chapterId); }
        }

        public void UpdateUI()
        {
            bool open = chapterId == 1 || Unlocked.value;
            playButton.SetActive(open);
            buyButton.SetActive(!open);
            deleteButton.SetActive(SavesManager.Instance.IsChapterHasSaves(chapterId));
        }

        public void UnlockDone()
        {
            Unlocked.value = true;
            UpdateUI();
        }

        public void Play()
        {
            // Chapter 3 loads scene ta3, so a scene with that name must be in the build.
            SceneManager.LoadScene("ta" + chapterId);
        }

        public void Buy()
        {
            PurchaseManager.Instance.BuyChapter(chapterId);
        }
    }
}
