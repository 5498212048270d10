// Stand-in for the rest of the Unity engine API the game calls: time, screen, input, prefs, JSON, resources,
// camera, audio, sprites, meshes, physics queries, events, scenes, event system and attributes. Nothing renders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android, LinuxPlayer }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 1f / 60f;
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public static class Application
    {
        public static RuntimePlatform platform => Engine.Platform;
        /// <summary>
        /// Always true in this stub, unlike Unity, where it is false in the editor outside play
        /// mode.
        /// </summary>
        public static bool isPlaying => true;
        public static string persistentDataPath => Engine.PersistentDataPath;
        public static void OpenURL(string url) => Engine.OpenedUrls.Add(url);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log(message?.ToString());
        public static void LogError(object message) => Engine.Log("Error: " + message);
    }

    public static class Input
    {
        internal static bool down, held, up;
        static Vector3 pointer;
        public static Vector3 mousePosition => pointer;
        public static int touchCount => Engine.TouchCount;
        /// <summary>
        /// Only button 0 is tracked; other buttons always give false, unlike Unity, which reports
        /// the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        internal static void Set(Vector2 position, bool isDown, bool isHeld, bool isUp)
        {
            pointer = position;
            down = isDown;
            held = isHeld;
            up = isUp;
        }
        internal static void Clear() { down = false; up = false; }
        public static void Move(Vector2 position) => pointer = position;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live only in this dictionary for the life of the process, unlike Unity, which
        /// keeps them on disk between runs.
        /// </summary>
        internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int value = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : value;
        public static float GetFloat(string key, float value = 0) => prefs.TryGetValue(key, out var v) && v is float f ? f : value;
        public static string GetString(string key, string value = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : value;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
    }

    // Fields as Unity serializes them: public or [SerializeField], not readonly, not [NonSerialized]; no properties.
    public static class JsonUtility
    {
        class Fields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var list = new List<MemberInfo>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized && !typeof(Object).IsAssignableFrom(f.FieldType)));
                return list;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, Newtonsoft.Json.MemberSerialization ms)
            {
                var p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                return p;
            }
            protected override JsonObjectContract CreateObjectContract(Type type)
            {
                var c = base.CreateObjectContract(type);
                if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                    c.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                return c;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new Fields(), ObjectCreationHandling = ObjectCreationHandling.Replace };
        public static string ToJson(object o, bool prettyPrint = false) => JsonConvert.SerializeObject(o, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
        public static void FromJsonOverwrite(string json, object o) => JsonConvert.PopulateObject(json, o, settings);
    }

    // Assets come from the Resources folder copied beside the program (src/Resources).
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue((path, type), out var asset)) return asset;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var dir = Path.GetDirectoryName(file);
            var found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*").FirstOrDefault() : null;
            if (found == null) return null;
            if (type == typeof(TextAsset)) asset = new TextAsset { text = File.ReadAllText(found) };
            else if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                asset = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(found), asset);
            }
            else asset = (Object)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileName(path);
            return loaded[(path, type)] = asset;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object
    {
        public Rect rect;
        public Sprite() { }
        public Sprite(string name, float width, float height) { this.name = name; rect = new Rect(0, 0, width, height); }
    }

    public class Font : Object { }

    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute, loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only the flag changes and no sound plays; unlike Unity, isPlaying stays true until Stop,
        /// even after a non-looping clip would end.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main => Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var c = transform.position;
            // Treats the camera as orthographic and unrotated, unlike Unity, which applies the
            // camera's full projection and rotation.
            float h = orthographicSize * 2, w = h * Screen.width / Screen.height;
            return new Vector3((p.x - c.x) / w + 0.5f, (p.y - c.y) / h + 0.5f, p.z - c.z);
        }
        /// <summary>
        /// The ray starts at the screen point itself and points along +z, unlike Unity, which
        /// projects the point through the camera.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) => new Ray(p, Vector3.forward);
    }

    public class Canvas : Behaviour { }
    public class Renderer : Component { public bool enabled = true; }
    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshFilter : Component { public Mesh mesh; }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Color32[] colors32 = new Color32[0];
        public Vector2[] uv = new Vector2[0];
        public void MarkDynamic() { }
        public void SetVertices(List<Vector3> list) => vertices = list.ToArray();
        public void SetTriangles(List<int> list, int submesh) => triangles = list.ToArray();
        public void SetColors(List<Color32> list) => colors32 = list.ToArray();
        public void SetUVs(int channel, List<Vector2> list) => uv = list.ToArray();
        public void UploadMeshData(bool markNoLongerReadable) { }
    }

    public class Collider : Component { public bool enabled = true; }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
    }

    // The host says what lies under the pointer (Engine.Under); the first with an enabled collider is hit.
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            // The ray is ignored and the point is the object's position, unlike Unity, which casts
            // along the ray and reports the surface hit.
            var go = Engine.Under.FirstOrDefault(g => g && g.GetComponent<Collider>() is Collider c && c.enabled);
            hit = new RaycastHit { transform = go?.transform, point = go != null ? go.transform.position : default };
            return go != null;
        }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Ignores the camera and the rect's rotation and scale and always returns true, unlike
            // Unity, which projects the point through the camera onto the rect's plane.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type type) { m_Type0 = type; }
        public RequireComponent(Type type, Type type2) { m_Type0 = type; m_Type1 = type2; }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultExecutionOrder : Attribute
    {
        public int order;
        public DefaultExecutionOrder(int order) { this.order = order; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] List<UnityAction> calls;
        List<UnityAction> Calls => calls ??= new List<UnityAction>();
        public void AddListener(UnityAction call) => Calls.Add(call);
        public void RemoveListener(UnityAction call) => Calls.Remove(call);
        public void RemoveAllListeners() => Calls.Clear();
        /// <summary>
        /// Only listeners added in code run; unlike Unity, there are no persistent listeners set up
        /// in the inspector.
        /// </summary>
        public void Invoke() { foreach (var c in Calls.ToList()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] List<UnityAction<T0>> calls;
        List<UnityAction<T0>> Calls => calls ??= new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => Calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => Calls.Remove(call);
        public void Invoke(T0 arg0) { foreach (var c in Calls.ToList()) c(arg0); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public Scene(string name) { this.name = name; }
        public GameObject[] GetRootGameObjects() => Engine.SceneObjects().Where(g => g.transform.parent == null).ToArray();
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(Engine.ActiveSceneName);
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestSceneAsync(sceneName);
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public Vector2 delta;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    // UI raycasts answer what the host put under the pointer (Engine.Under), topmost first.
    public class EventSystem : MonoBehaviour
    {
        static EventSystem fallback;
        /// <summary>
        /// When the scene holds none, a bare instance with no GameObject is made once and reused,
        /// unlike Unity, where current is null.
        /// </summary>
        public static EventSystem current => FindObjectOfType<EventSystem>() ?? (fallback ??= new EventSystem());
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) =>
            raycastResults.AddRange(Engine.Under.Where(g => g).Select(g => new RaycastResult { gameObject = g }));
    }
}
