/*
 * Base for every menu screen. It shows or hides a child object named "view" and gives subclasses
 * BeforeShow, AfterShow and AfterHide hooks. ShowScreen starts the menu music, runs BeforeShow and
 * then hides every listed screen through MenuController. Only after that does it turn on its own
 * view and run AfterShow. BackButton plays a click and runs whatever BackAction a subclass has
 * set.
 */
using System;
using System.Collections;
using UnityEngine;
using Abandoned;
using Abandoned.Audio;
using FenleZo.Abandoned.Model.Managers;

namespace FenleZo.Abandoned.UI.Screens
{
    public class BaseScreen : MonoBehaviour
    {
        protected GameObject view;
        protected Action BackAction;
        /// <summary>
        /// When true, a non-silent HideScreen stops the menu music.
        /// </summary>
        protected bool stopMusicOnHide;

        /// <summary>
        /// Subclasses that declare their own Start take the place of this one, so the view is then
        /// found by the Init calls in ShowScreen or HideScreen instead.
        /// </summary>
        void Start()
        {
            Init();
        }

        protected virtual void BeforeShow() { }
        protected virtual void AfterShow() { }
        protected virtual void AfterHide() { }

        private void Init()
        {
            // Looks up the child only once; later calls reuse the cached object.
            if (!view)
            {
                view = transform.Find("view").gameObject;
            }
        }

        public void ShowScreen()
        {
            MenuController.Instance.StartMenuMusic();
            Init();
            // BeforeShow runs while the previous screen is still visible.
            BeforeShow();
            // This also hides this screen and runs its own AfterHide before AfterShow. A hook pair
            // such as adding a listener in AfterShow and removing it in AfterHide therefore never
            // registers the listener twice.
            MenuController.Instance.HideScreens();
            view.SetActive(true);
            AfterShow();
        }

        public void HideScreen(bool silent = false)
        {
            Init();
            view.SetActive(false);
            AfterHide();
            if(!silent && stopMusicOnHide)
            {
                MenuController.Instance.StopMenuMusic();
            }
        }

        public void BackButton()
        {
            AudioManager.Instance.ClickSound();
            if(BackAction != null)
            {
                BackAction();
            }
        }

        /// <summary>
        /// Calls callback after the given number of seconds; the caller has to run this with
        /// StartCoroutine.
        /// </summary>
        protected IEnumerator DoWait(float seconds, Action callback)
        {
            yield return new WaitForSeconds(seconds);
            callback();
        }
    }
}
