using System;
using System.Collections.Generic;

namespace Ui
{
    // Message bus by name: Send reaches the listeners added under that name with the same payload type.
    public static class EventManager
    {
        private static readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

        public static void AddListener(string name, Action listener)
        {
            Add(name, listener);
        }

        public static void AddListener<T>(string name, Action<T> listener)
        {
            Add(name, listener);
        }

        public static void Send(string name)
        {
            foreach (Delegate listener in Listeners(name))
            {
                (listener as Action)?.Invoke();
            }
        }

        public static void Send<T>(string name, T value)
        {
            foreach (Delegate listener in Listeners(name))
            {
                (listener as Action<T>)?.Invoke(value);
            }
        }

        private static void Add(string name, Delegate listener)
        {
            if (!listeners.TryGetValue(name, out List<Delegate> list))
            {
                listeners[name] = list = new List<Delegate>();
            }
            list.Add(listener);
        }

        // A copy, so a listener may add listeners while a message is sent.
        private static Delegate[] Listeners(string name)
        {
            return listeners.TryGetValue(name, out List<Delegate> list) ? list.ToArray() : new Delegate[0];
        }
    }
}
