// Stand-in for Zenject's container: bindings, constructor and member injection, prefab bindings, factories.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    /// <summary>
    /// Zenject's own InjectAttribute has Id and Optional settings, which this stub lacks, so every
    /// marked member here must resolve or the injection throws.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public class InjectAttribute : Attribute
    {
    }

    public class ConcreteBinder
    {
        internal readonly List<Type> Contracts;
        internal Type Concrete;
        internal object Instance;
        internal bool HasInstance, Single, IsNonLazy;
        internal Object Prefab;
        internal string Name;
        internal Transform Parent;

        internal ConcreteBinder(List<Type> contracts, Type concrete)
        {
            Contracts = contracts;
            Concrete = concrete;
        }

        public ConcreteBinder To<TConcrete>()
        {
            Concrete = typeof(TConcrete);
            return this;
        }

        public ConcreteBinder AsSingle()
        {
            Single = true;
            return this;
        }

        public ConcreteBinder NonLazy()
        {
            IsNonLazy = true;
            return this;
        }

        public ConcreteBinder FromInstance(object instance)
        {
            Instance = instance;
            HasInstance = true;
            if (instance != null)
                Concrete = instance.GetType();
            return this;
        }

        public ConcreteBinder FromPrefab(Object prefab)
        {
            Prefab = prefab;
            return this;
        }

        public ConcreteBinder WithGameObjectName(string name)
        {
            Name = name;
            return this;
        }

        public ConcreteBinder UnderTransform(Transform parent)
        {
            Parent = parent;
            return this;
        }
    }

    public class DiContainer
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        readonly Dictionary<Type, List<ConcreteBinder>> _bindings = new Dictionary<Type, List<ConcreteBinder>>();
        readonly List<ConcreteBinder> _all = new List<ConcreteBinder>();
        readonly Dictionary<Type, object> _singles = new Dictionary<Type, object>();
        readonly HashSet<Type> _building = new HashSet<Type>();
        internal readonly List<IDisposable> Disposables = new List<IDisposable>();
        internal readonly HashSet<object> Injected = new HashSet<object>(ReferenceEqualityComparer.Instance);

        public DiContainer()
        {
            Bind<DiContainer>().FromInstance(this);
        }

        ConcreteBinder Bind(IEnumerable<Type> contracts, Type concrete)
        {
            var b = new ConcreteBinder(contracts.Distinct().ToList(), concrete);
            foreach (var c in b.Contracts)
            {
                if (!_bindings.TryGetValue(c, out var list))
                    _bindings[c] = list = new List<ConcreteBinder>();
                list.Add(b);
            }
            _all.Add(b);
            return b;
        }

        public ConcreteBinder Bind<T>() => Bind(new[] { typeof(T) }, typeof(T));

        public ConcreteBinder BindInstance<T>(T instance) => Bind<T>().FromInstance(instance);

        public ConcreteBinder BindAllInterfaces<T>() => Bind(typeof(T).GetInterfaces(), typeof(T));

        public ConcreteBinder BindAllInterfacesAndSelf<T>() => Bind(typeof(T).GetInterfaces().Prepend(typeof(T)), typeof(T));

        public ConcreteBinder BindFactory<T, TFactory>() where TFactory : Factory<T> => Bind<TFactory>().AsSingle();

        public ConcreteBinder BindSignal<TSignal>() => Bind<TSignal>().AsSingle();

        public T Resolve<T>() => (T)Resolve(typeof(T));

        public object Resolve(Type type) => Resolve(type, null);

        /// <summary>
        /// When a contract has several bindings, this stub returns the first one, whereas Zenject
        /// throws when a single resolve finds more than one match.
        /// </summary>
        object Resolve(Type type, Type owner)
        {
            if (_bindings.TryGetValue(type, out var list) && list.Count > 0)
                return Get(list[0]);
            throw new InvalidOperationException("Zenject: nothing is bound to " + type.FullName
                + (owner != null ? " (needed by " + owner.FullName + ")" : ""));
        }

        public List<T> ResolveAll<T>()
        {
            return _bindings.TryGetValue(typeof(T), out var list) ? list.ToArray().Select(b => (T)Get(b)).ToList() : new List<T>();
        }

        internal void ResolveNonLazy()
        {
            foreach (var b in _all.ToArray())
                if (b.IsNonLazy)
                    Get(b);
        }

        object Get(ConcreteBinder b)
        {
            if (b.HasInstance)
                return b.Instance;
            object o;
            if ((object)b.Prefab != null)
                o = FromPrefab(b);
            else if (!b.Single || !_singles.TryGetValue(b.Concrete, out o))
                o = Instantiate(b.Concrete);
            if (b.Single)
            {
                b.Instance = o;
                b.HasInstance = true;
                if ((object)b.Prefab == null)
                    _singles[b.Concrete] = o;
            }
            if (o is IDisposable d && b.Contracts.Contains(typeof(IDisposable)) && !Disposables.Contains(d))
                Disposables.Add(d);
            return o;
        }

        object FromPrefab(ConcreteBinder b)
        {
            var prefab = b.Prefab as GameObject ?? ((Component)b.Prefab).gameObject;
            var wasActive = prefab.activeSelf;
            prefab.SetActive(false);
            GameObject copy;
            try
            {
                copy = (GameObject)(b.Parent != null ? Object.Instantiate(prefab, b.Parent) : Object.Instantiate(prefab));
                if (b.Name != null)
                    copy.name = b.Name;
                InjectGameObject(copy);
            }
            finally
            {
                prefab.SetActive(wasActive);
            }
            copy.SetActive(wasActive);
            if (b.Concrete == typeof(GameObject))
                return copy;
            return copy.GetComponentsInChildren<Component>(true).FirstOrDefault(b.Concrete.IsInstanceOfType)
                ?? throw new InvalidOperationException("Zenject: prefab " + prefab.name + " has no " + b.Concrete.FullName);
        }

        public T Instantiate<T>() => (T)Instantiate(typeof(T));

        object Instantiate(Type type)
        {
            if (type.IsAbstract || type.IsInterface || typeof(Object).IsAssignableFrom(type))
                throw new InvalidOperationException("Zenject: cannot create " + type.FullName + " with new; bind it to a concrete type, an instance or a prefab");
            if (!_building.Add(type))
                throw new InvalidOperationException("Zenject: circular dependency while creating " + type.FullName);
            try
            {
                var all = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                var pub = all.Where(c => c.IsPublic).ToArray();
                var ctor = all.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute)))
                    ?? (pub.Length == 1 ? pub[0] : all.OrderByDescending(c => c.GetParameters().Length).First());
                var obj = ctor.Invoke(BindingFlags.DoNotWrapExceptions, null, Args(ctor, type), null);
                Inject(obj);
                return obj;
            }
            finally
            {
                _building.Remove(type);
            }
        }

        object[] Args(MethodBase m, Type owner) => m.GetParameters().Select(p => Resolve(p.ParameterType, owner)).ToArray();

        public void Inject(object obj)
        {
            Injected.Add(obj);
            var chain = new List<Type>();
            for (var t = obj.GetType(); t != null && t != typeof(object); t = t.BaseType)
                chain.Insert(0, t);
            foreach (var t in chain)
            {
                foreach (var f in t.GetFields(Members))
                    if (f.IsDefined(typeof(InjectAttribute)))
                        f.SetValue(obj, Resolve(f.FieldType, t));
                foreach (var p in t.GetProperties(Members))
                    if (p.IsDefined(typeof(InjectAttribute)))
                        p.SetValue(obj, Resolve(p.PropertyType, t));
            }
            foreach (var t in chain)
                foreach (var m in t.GetMethods(Members))
                    if (m.IsDefined(typeof(InjectAttribute)))
                        m.Invoke(obj, BindingFlags.DoNotWrapExceptions, null, Args(m, t), null);
        }

        public void InjectGameObject(GameObject gameObject)
        {
            foreach (var mb in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
                Inject(mb);
        }
    }

    public class Factory<T>
    {
        [Inject]
        DiContainer _container;

        public T Create() => _container.Instantiate<T>();
    }
}
