/*
 * Subscribes in Awake to the EventManager event keyed by subscribe, and invokes the configured
 * UnityEvent each time that event is raised.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Ui.Listeners
{
    public class UiMessageListener : MonoBehaviour
    {
        [SerializeField] private string subscribe;

        [SerializeField] private UnityEvent callback;

        private void Awake() => EventManager.AddListener(subscribe, OnReceive);

        private void OnReceive()
        {
            if (callback != null)
                callback.Invoke();
        }
    }
}
