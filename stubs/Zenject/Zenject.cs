// Stand-in for Zenject's signals, installers and scene context (the older Signal<T>/Factory<T> API).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }

    public class Signal<TDerived>
    {
        readonly List<Action> _listeners = new List<Action>();

        public void Listen(Action listener) => _listeners.Add(listener);

        public void Unlisten(Action listener) => _listeners.Remove(listener);

        public void Fire()
        {
            foreach (var l in _listeners.ToArray())
                l();
        }
    }

    public class Signal<TDerived, TParam1>
    {
        readonly List<Action<TParam1>> _listeners = new List<Action<TParam1>>();

        public void Listen(Action<TParam1> listener) => _listeners.Add(listener);

        public void Unlisten(Action<TParam1> listener) => _listeners.Remove(listener);

        public void Fire(TParam1 p1)
        {
            foreach (var l in _listeners.ToArray())
                l(p1);
        }
    }

    public class Signal<TDerived, TParam1, TParam2>
    {
        readonly List<Action<TParam1, TParam2>> _listeners = new List<Action<TParam1, TParam2>>();

        public void Listen(Action<TParam1, TParam2> listener) => _listeners.Add(listener);

        public void Unlisten(Action<TParam1, TParam2> listener) => _listeners.Remove(listener);

        public void Fire(TParam1 p1, TParam2 p2)
        {
            foreach (var l in _listeners.ToArray())
                l(p1, p2);
        }
    }

    public class MonoInstaller : MonoBehaviour
    {
        public DiContainer Container { get; set; }

        public virtual void InstallBindings()
        {
        }
    }

    public class ScriptableObjectInstaller : ScriptableObject
    {
        public DiContainer Container { get; set; }

        public virtual void InstallBindings()
        {
        }
    }

    public class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller
    {
    }

    [DefaultExecutionOrder(-9999)]
    public class SceneContext : MonoBehaviour
    {
        public List<ScriptableObjectInstaller> ScriptableObjectInstallers = new List<ScriptableObjectInstaller>();
        public List<MonoInstaller> Installers = new List<MonoInstaller>();

        public DiContainer Container { get; private set; }

        void Awake()
        {
            Container = new DiContainer();
            Container.BindInstance(this);
            foreach (var i in ScriptableObjectInstallers)
                if (i != null)
                {
                    Container.Inject(i);
                    i.Container = Container;
                    i.InstallBindings();
                }
            foreach (var i in Installers)
                if (i != null)
                {
                    Container.Inject(i);
                    i.Container = Container;
                    i.InstallBindings();
                }
            foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects())
                foreach (var mb in root.GetComponentsInChildren<MonoBehaviour>(true))
                    if (!Container.Injected.Contains(mb))
                        Container.Inject(mb);
            Container.ResolveNonLazy();
        }

        void Start()
        {
            foreach (var i in Container.ResolveAll<IInitializable>())
                i.Initialize();
        }

        void OnDestroy()
        {
            if (Container == null)
                return;
            foreach (var d in Container.Disposables)
                d.Dispose();
            Container.Disposables.Clear();
        }
    }
}
