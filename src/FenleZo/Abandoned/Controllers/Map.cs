/*
 * Start subscribes to location swaps and the static value-save signal, then runs SavesManager's
 * load coroutine. When that finishes, LoadFinished jumps instantly to the saved location and only
 * then marks progress as loaded. SaveProgress checks that flag, so no save happens before loading
 * is done.
 */
using Abandoned;
using Abandoned.Cola;
using Abandoned.Controllers;
using FenleZo.Abandoned.Model.Managers;

namespace FenleZo.Abandoned.Controllers
{
    // Loads the chapter's progress at start, then saves it after every location swap and value change.
    public class Map : Singleton<Map>
    {
        public string firstLocation;

        [Zenject.Inject] private TransitionManager transitionManager;
        [Zenject.Inject] private AbandonedSignal.OnLocationSwap onLocationSwap;

        private bool isProgressLoaded;

        public string LocationName
        {
            get { return transitionManager.Current.identifier; }
        }

        void Start()
        {
            onLocationSwap.Listen(SaveProgress);
            AbstractValue.SaveValue.Listen(OnSaveValue);
            StartCoroutine(SavesManager.Instance.LoadProgress(LoadFinished));
        }

        // The value signal is static and outlives the scene.
        void OnDestroy()
        {
            AbstractValue.SaveValue.Unlisten(OnSaveValue);
        }

        private void LoadFinished()
        {
            string location = SavesManager.Instance.LastLocation;
            // An empty or null saved location falls back to firstLocation, as when nothing has
            // been saved yet.
            transitionManager.Translate(null, string.IsNullOrEmpty(location) ? firstLocation : location, TransitionType.Instant);
            // Set after the jump, so saves requested during it are skipped.
            isProgressLoaded = true;
        }

        private void OnSaveValue(AbstractValue value)
        {
            SaveProgress();
        }

        private void SaveProgress()
        {
            if (isProgressLoaded)
            {
                SavesManager.Instance.SaveProgress();
            }
        }
    }
}
