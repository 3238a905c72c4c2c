// Stand-in for the Unity engine's core module (UnityEngine), not the real engine: only the members the
// game's scripts, its scenes and the console player call. No rendering, physics or editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o && this == o; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        internal Object CloneShallow() { return (Object)MemberwiseClone(); }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }
        public static void DontDestroyOnLoad(Object target) { Engine.KeepOnLoad(target); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Engine.Instantiate(original, parent, null);
        }
        /// <summary>
        /// The rotation is ignored here, unlike Unity, which applies it. With a parent, the
        /// position is set as local, whereas Unity treats it as a world position.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Instantiate(original, null, position);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Engine.Instantiate(original, parent, position);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// A GameObject made with new gets a RectTransform here, where Unity gives it a plain
        /// Transform.
        /// </summary>
        public GameObject(string name) : this(name, new RectTransform()) { }

        internal GameObject(string name, Transform transform)
        {
            this.name = name;
            this.transform = transform;
            transform.gameObject = this;
            components.Add(transform);
            Engine.roots.Add(this);
        }

        /// <summary>
        /// Deactivating sends no OnDisable here; Unity calls it on each enabled script that becomes
        /// inactive.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value == activeSelf)
                return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
                Engine.Activate(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
                if (activeInHierarchy && !Engine.loading)
                    Engine.Wake(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null)
                return found;
            foreach (Transform child in transform.children)
            {
                if (!child.gameObject.activeSelf)
                    continue;
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        /// <summary>
        /// Only the whole name is compared. Unity also accepts a path containing '/' and walks the
        /// hierarchy with it.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.ActiveObjects().FirstOrDefault(o => o.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
    }

    public class ScriptableObject : Object
    {
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; internal set; }
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>
        /// localPosition stays as it is. Unity's SetParent keeps the world position by default and
        /// changes the local one.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            if (parent != null)
                parent.children.Remove(this);
            else
                Engine.roots.Remove(gameObject);
            parent = newParent;
            if (parent != null)
                parent.children.Add(this);
            else
                Engine.roots.Add(gameObject);
        }

        public Transform root => parent == null ? this : parent.root;

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 one => new Vector3(1, 1, 1);
        /// <summary>
        /// Shows up to two decimals with trailing zeros dropped, as in (1, 0.5, 0); Unity prints a
        /// fixed number of decimals.
        /// </summary>
        public override string ToString() { return $"({x:0.##}, {y:0.##}, {z:0.##})"; }
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    // Kept as Euler angles: the scripts only build rotations and the player only prints them.
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
        public static Quaternion identity => Euler(0, 0, 0);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public static implicit operator Color(Vector4 v) { return new Color(v.x, v.y, v.z, v.w); }
    }

    public static class ColorUtility
    {
        public static string ToHtmlStringRGB(Color color)
        {
            Func<float, int> to255 = c => Mathf.RoundToInt(Math.Clamp(c, 0, 1) * 255);
            return $"{to255(color.r):X2}{to255(color.g):X2}{to255(color.b):X2}";
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static int Abs(int value) { return Math.Abs(value); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Ceil(float f) { return (float)Math.Ceiling(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static int Max(int a, int b) { return Math.Max(a, b); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static int Min(int a, int b) { return Math.Min(a, b); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // Unity's rule: [min, max) when max > min, min when equal, (max, min] when max < min.
        public static int Range(int min, int max)
        {
            if (max > min)
                return random.Next(min, max);
            if (max == min)
                return min;
            return random.Next(max + 1, min + 1);
        }
        /// <summary>
        /// Returns a value from min up to but not including max; Unity's float Range can also
        /// return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0, Mouse1
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static bool anyKeyDown => keysDown.Count > 0;
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public struct RefreshRate
    {
        public uint numerator, denominator;
        public double value => (double)numerator / denominator;
    }

    public struct Resolution
    {
        public int width, height;
        public RefreshRate refreshRateRatio;
    }

    // The console has no display: it offers these modes, smallest first as Unity lists them, and keeps what is set.
    public static class Screen
    {
        public static Resolution[] resolutions { get; } =
        {
            new Resolution { width = 1280, height = 720, refreshRateRatio = new RefreshRate { numerator = 60, denominator = 1 } },
            new Resolution { width = 1600, height = 900, refreshRateRatio = new RefreshRate { numerator = 60, denominator = 1 } },
            new Resolution { width = 1920, height = 1080, refreshRateRatio = new RefreshRate { numerator = 60, denominator = 1 } },
        };
        public static FullScreenMode fullScreenMode { get; set; }
        public static int width { get; private set; }
        public static int height { get; private set; }

        public static bool fullScreen
        {
            get { return fullScreenMode != FullScreenMode.Windowed; }
            set { fullScreenMode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed; }
        }

        /// <summary>
        /// The refresh rate is ignored here; Unity uses it when it sets the mode.
        /// </summary>
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode, RefreshRate preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = fullscreenMode;
        }

        internal static void Reset()
        {
            Resolution largest = resolutions[resolutions.Length - 1];
            SetResolution(largest.width, largest.height, FullScreenMode.FullScreenWindow, largest.refreshRateRatio);
        }
    }

    // Kept in PlayerPrefs.json in Application.persistentDataPath, so settings survive a restart.
    public static class PlayerPrefs
    {
        class Prefs { public Dictionary<string, int> ints = new Dictionary<string, int>(); public Dictionary<string, float> floats = new Dictionary<string, float>(); }
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        static Prefs prefs;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Prefs Load()
        {
            if (loadedFrom != FilePath)
            {
                loadedFrom = FilePath;
                prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Prefs>(File.ReadAllText(FilePath), options) : new Prefs();
            }
            return prefs;
        }

        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs, options));
        }

        public static int GetInt(string key, int defaultValue) { return Load().ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { return Load().floats.TryGetValue(key, out float v) ? v : defaultValue; }
        /// <summary>
        /// Each Set writes the file at once, while Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetInt(string key, int value) { Load().ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Load().floats[key] = value; Save(); }
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; }
        public static void Quit() { Engine.quitRequested = true; }
    }

    // Public fields (and [SerializeField] ones) of [Serializable] classes; enums as numbers.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// System.Text.Json with IncludeFields writes public fields and public properties and skips
        /// private fields, even with [SerializeField]. Unity's JsonUtility writes fields only,
        /// including [SerializeField] private ones, and no properties.
        /// </summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public Color backgroundColor;
        /// <summary>
        /// Picks the first enabled Camera in hierarchy order. Unity picks an enabled camera tagged
        /// "MainCamera".
        /// </summary>
        public static Camera main => Engine.ActiveObjects().Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    // Plays a state by name; the player shows which state plays and since when.
    public class Animator : Behaviour
    {
        internal string state;
        internal float startedAt;
        /// <summary>
        /// The layer and normalizedTime are ignored and no animation is evaluated. Unity starts the
        /// state at that normalized time.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            startedAt = Time.time;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) { floats[name] = value; }
    }

    public class Mesh : Object
    {
        Vector3[] meshVertices = new Vector3[0];
        Color[] meshColors = new Color[0];
        public Vector3[] vertices { get { return (Vector3[])meshVertices.Clone(); } set { meshVertices = (Vector3[])value.Clone(); } }
        public Color[] colors { get { return (Color[])meshColors.Clone(); } set { meshColors = (Color[])value.Clone(); } }
    }

    public class CanvasRenderer : Component
    {
        internal Mesh mesh;
        public void SetMesh(Mesh mesh) { this.mesh = mesh; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
    }

    public static class RectTransformUtility
    {
        // Screen space has its origin at the bottom left; the canvas is centred on the screen.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Only localPosition offsets are subtracted; scale, rotation, pivot and the camera are
            // ignored, and the result is always true. Unity's version returns false when the point
            // misses the rectangle's plane.
            float x = screenPoint.x - Screen.width / 2f, y = screenPoint.y - Screen.height / 2f;
            for (Transform t = rect; t != null; t = t.parent)
            {
                x -= t.localPosition.x;
                y -= t.localPosition.y;
            }
            localPoint = new Vector2(x, y);
            return true;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    // Plays silently: it keeps which clip plays and until when, on the real clock (a pause does not stop sound).
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        float playingUntil = -1;

        public bool isPlaying => playingUntil > Engine.realTime;

        public void Play() { playingUntil = loop ? float.MaxValue : Engine.realTime + clip.length; }
        public void PlayOneShot(AudioClip oneShot) { playingUntil = Math.Max(playingUntil, Engine.realTime + oneShot.length); }
    }
}
