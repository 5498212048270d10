// Stand-in for the Unity engine's runtime, plus the host side a real player would be: scenes registered by name
// and loaded, frames stepped with a delta time (life cycle, coroutines, tweens), screen, platform and pointer input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int building;
        static string pendingScene;
        static AsyncOperation pendingAsync;
        static GameObject pressed;

        public static event Action<float> OnFrame;
        public static event Action OnReset;
        public static string ActiveSceneName { get; private set; } = "";
        public static int FrameCount { get; private set; }
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static string PersistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-data");
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static List<GameObject> Under { get; } = new List<GameObject>();
        public static int TouchCount { get; set; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void Reset()
        {
            foreach (var go in objects.Where(g => g.transform.parent == null).ToList()) Destroy(go);
            objects.Clear();
            coroutines.Clear();
            PlayerPrefs.prefs.Clear();
            Logs.Clear();
            OpenedUrls.Clear();
            Under.Clear();
            TouchCount = 0;
            SetScreen(1920, 1080);
            Platform = RuntimePlatform.LinuxPlayer;
            pendingScene = null;
            pendingAsync = null;
            pressed = null;
            Input.Clear();
            Time.time = 0;
            FrameCount = 0;
            ActiveSceneName = "";
            OnReset?.Invoke();
        }

        public static GameObject Prefab(string name, params Type[] types)
        {
            building++;
            var go = new GameObject(name, types) { prefab = true };
            building--;
            return go;
        }

        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out var build)) throw new ArgumentException("Scene '" + name + "' is not registered");
            pendingScene = null;
            foreach (var go in SceneObjects().Where(g => g.transform.parent == null).ToList()) Destroy(go);
            coroutines.RemoveAll(c => !c.owner);
            ActiveSceneName = name;
            building++;
            try { build(); }
            finally { building--; }
            var all = SceneObjects().SelectMany(g => g.components.OfType<Behaviour>()).ToList();
            foreach (var b in all.OrderBy(Order)) Wake(b);
        }

        internal static void RequestScene(string name) => pendingScene = name;
        internal static AsyncOperation RequestSceneAsync(string name) => pendingAsync = new AsyncOperation { scene = name };

        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Step(dt);
        }

        public static void Step(float dt = 1f / 60f)
        {
            if (pendingScene != null) LoadScene(pendingScene);
            if (pendingAsync != null)
            {
                var op = pendingAsync;
                // Progress climbs by 0.45 each Step. It is 0.45 after the first Step and 0.9 after
                // the second, when the scene loads if allowSceneActivation is set. Unity's
                // progress follows the actual loading and holds at 0.9 while activation is off.
                op.progress = Math.Min(0.9f, op.progress + 0.45f);
                if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    pendingAsync = null;
                    LoadScene(op.scene);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            FrameCount++;
            Time.deltaTime = dt;
            Time.time += dt;
            foreach (var b in Live().Where(b => !b.started).OrderBy(Order).ToList())
            {
                if (!b.enabledCalled || b.started) continue;
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine) StartCoroutine((MonoBehaviour)b, routine);
            }
            // FixedUpdate runs exactly once per Step, with Time.deltaTime equal to dt. Unity runs
            // it zero or more times per frame on a fixed timestep.
            foreach (var b in Live().Where(b => b.started).ToList()) if (b.enabledCalled) Call(b, "FixedUpdate");
            foreach (var b in Live().Where(b => b.started).ToList()) if (b.enabledCalled) Call(b, "Update");
            foreach (var c in coroutines.ToList())
                if (c.waitFor is not WaitForEndOfFrame && c.frame < FrameCount) Resume(c);
            OnFrame?.Invoke(dt);
            foreach (var b in Live().Where(b => b.started).ToList()) if (b.enabledCalled) Call(b, "LateUpdate");
            foreach (var c in coroutines.ToList())
                if (c.waitFor is WaitForEndOfFrame) { c.waitFor = null; Advance(c); }
            coroutines.RemoveAll(c => c.done);
            Input.Clear();
        }

        // Pointer input: the Input state for the next Step plus the EventSystems calls on the target.
        public static void Press(GameObject target, Vector2 position)
        {
            Input.Set(position, true, true, false);
            pressed = target;
            Send<IPointerDownHandler>(target, position, (h, e) => h.OnPointerDown(e));
        }

        public static void Release(GameObject target, Vector2 position)
        {
            Input.Set(position, Input.down, false, true);
            var from = pressed;
            pressed = null;
            Send<IPointerUpHandler>(from ?? target, position, (h, e) => h.OnPointerUp(e));
            if (from == null || from == target) Send<IPointerClickHandler>(target, position, (h, e) => h.OnPointerClick(e));
        }

        public static void Click(GameObject target) => Click(target, target.transform.position);
        public static void Click(GameObject target, Vector2 position)
        {
            Press(target, position);
            Release(target, position);
        }

        /// <summary>
        /// Unity raises these only after the pointer passes the drag threshold and finds the drop
        /// target by raycast. Here the four events go straight to the given objects, with no
        /// pointer-down or movement in between.
        /// </summary>
        public static void Drag(GameObject from, GameObject to)
        {
            Vector2 start = from.transform.position, end = to.transform.position;
            Send<IBeginDragHandler>(from, start, (h, e) => h.OnBeginDrag(e));
            Send<IDragHandler>(from, end, (h, e) => h.OnDrag(e));
            Send<IDropHandler>(to, end, (h, e) => h.OnDrop(e));
            Send<IEndDragHandler>(from, end, (h, e) => h.OnEndDrag(e));
        }

        static void Send<T>(GameObject target, Vector2 position, Action<T, PointerEventData> call) where T : class
        {
            for (var t = target ? target.transform : null; t != null; t = t.parent)
            {
                var handlers = t.gameObject.components.OfType<T>().Where(h => ((Behaviour)(object)h).isActiveAndEnabled).ToList();
                if (handlers.Count == 0) continue;
                foreach (var h in handlers) call(h, new PointerEventData(EventSystem.current) { position = position });
                return;
            }
        }

        public static void Log(string message)
        {
            Logs.Add(message);
        }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed && !g.transform.Root.gameObject.prefab).ToList();

        static IEnumerable<Behaviour> Live() => SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>().ToList()).Where(b => b.enabledCalled);

        internal static IEnumerable<Object> Find(Type type, bool inactive) =>
            SceneObjects().Where(g => inactive || g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType);

        static int Order(Behaviour b) => b.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0;

        static void Wake(Behaviour b)
        {
            var go = b.gameObject;
            if (b.destroyed || !go.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.destroyed) return;
            bool on = go.activeInHierarchy && b.enabled;
            if (on && !b.enabledCalled) { b.enabledCalled = true; Call(b, "OnEnable"); }
        }

        internal static void Refresh(GameObject go)
        {
            if (building > 0 || go.destroyed || go.transform.Root.gameObject.prefab) return;
            foreach (var b in go.components.OfType<Behaviour>().ToList())
            {
                if (b.destroyed) continue;
                bool on = go.activeInHierarchy && b.enabled;
                if (go.activeInHierarchy) Wake(b);
                if (!on && b.enabledCalled)
                {
                    b.enabledCalled = false;
                    if (!go.activeInHierarchy) StopCoroutines(b as MonoBehaviour);
                    Call(b, "OnDisable");
                }
            }
            foreach (var child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        internal static object Call(Behaviour b, string name)
        {
            var type = b.GetType();
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = m;
            }
            // Exceptions from Awake, Update and the like reach the caller of Step or LoadScene
            // with their original stack. Unity logs them and goes on with the other scripts.
            try { return m?.Invoke(b, null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner)) c.done = true;
        }

        static void Resume(Coroutine c)
        {
            if (c.done) return;
            if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
            switch (c.waitFor)
            {
                case WaitForSeconds _ when Time.time < c.until - 1e-5f: return;
                case Coroutine other when !other.done: return;
                case AsyncOperation op when !op.isDone: return;
            }
            c.waitFor = null;
            Advance(c);
        }

        static void Advance(Coroutine c)
        {
            c.frame = FrameCount;
            while (c.stack.Count > 0)
            {
                var top = c.stack.Peek();
                if (!top.MoveNext()) { c.stack.Pop(); continue; }
                switch (top.Current)
                {
                    case IEnumerator inner: c.stack.Push(inner); continue;
                    case WaitForSeconds w: c.until = Time.time + w.seconds; c.waitFor = w; return;
                    default: c.waitFor = top.Current; return;
                }
            }
            c.done = true;
        }

        /// <summary>
        /// Removal is immediate: OnDisable and OnDestroy run inside this call and the object leaves
        /// the scene list at once. Unity's Object.Destroy takes effect at the end of the current
        /// frame.
        /// </summary>
        internal static void Destroy(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) Destroy(child.gameObject);
                foreach (var c in go.components.ToList()) Remove(c);
                go.destroyed = true;
                go.transform.parentTransform?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (o is Component comp)
            {
                Remove(comp);
                comp.gameObject.components.Remove(comp);
            }
            else o.destroyed = true;
        }

        static void Remove(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
                StopCoroutines(b as MonoBehaviour);
                if (b.awoken) Call(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        // Instantiate: copies the hierarchy and its components, pointing references inside it at the copies.
        internal static Object Clone(Object original, Transform parent)
        {
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)ScriptableObject.CreateInstance(so.GetType());
                CopyFields(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            building++;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map.ToList()) if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                if (parent != null) clone.transform.SetParent(parent, false);
            }
            finally { building--; }
            Refresh(clone);
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            { active = source.active, tag = source.tag };
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
            {
                var copy = CloneTree(child.gameObject, map);
                copy.transform.parentTransform = go.transform;
                go.transform.children.Add(copy.transform);
            }
            return go;
        }

        // As the engine's serializer does: null serialized strings, arrays, lists and [Serializable] classes get values.
        internal static object Defaults(object o, int depth)
        {
            // Filling stops at depth 4, so an object created at that depth keeps null fields.
            // Unity's serializer nests up to ten levels.
            for (var t = o.GetType(); depth < 4 && t != null && !engineBases.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ft = f.FieldType;
                    if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(o) != null) continue;
                    if (ft == typeof(string)) f.SetValue(o, "");
                    else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                    else if (ft.IsClass && ft.IsSerializable && !ft.IsAbstract && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(o, Defaults(Activator.CreateInstance(ft), depth + 1));
                }
            return o;
        }

        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            // Unity's Instantiate copies only what it serializes. Here every field not marked
            // [NonSerialized] is copied, including private fields without [SerializeField] and
            // readonly ones.
            for (var t = from.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Delegate _: return value;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(Copy(item, map));
                    return copy;
            }
            var type = value.GetType();
            // An instance of a non-serializable class is shared with the original. Unity would
            // leave the copy's field at the value its constructor gave it.
            if (type.IsValueType || !type.IsSerializable) return value;
            var clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, clone, map);
            return clone;
        }
    }
}
