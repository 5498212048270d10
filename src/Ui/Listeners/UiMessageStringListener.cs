/*
 * Subscribes in Awake to the string-carrying EventManager event keyed by subscribe, and passes
 * each received string on to a serialized UnityEvent.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Ui.Listeners
{
    public class UiMessageStringListener : MonoBehaviour
    {
        [SerializeField] private string subscribe;

        [SerializeField] private StringEvent callback;

        private void Awake() => EventManager.AddListener<string>(subscribe, OnReceive);

        private void OnReceive(string value)
        {
            if (callback != null)
                callback.Invoke(value);
        }

        /// <summary>
        /// A concrete non-generic subclass, so Unity can serialize the string-typed UnityEvent and
        /// show it in the Inspector.
        /// </summary>
        [System.Serializable]
        public class StringEvent : UnityEvent<string>
        {
        }
    }
}
