// Stand-in for the Unity player loop and scene manager, not the real engine: the frame loop and object
// lifecycle (Awake, OnEnable, Start, Update), deferred Destroy, Instantiate and scene replacement that the
// game's scripts rely on. The console player drives it; scenes are built by the builders it registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Player")]

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly HashSet<GameObject> keptOnLoad = new HashSet<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        internal static bool loading;
        internal static float realTime;

        public static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        public static readonly List<Exception> errors = new List<Exception>();
        public static string activeScene { get; private set; }
        public static bool quitRequested;

        // A fresh start of the program: nothing kept from an earlier run in this process.
        public static void Start(string dataPath, string firstScene)
        {
            foreach (GameObject root in roots.ToList())
                DestroyNow(root);
            keptOnLoad.Clear();
            toDestroy.Clear();
            LeanTween.tweens.Clear();
            Input.keysDown.Clear();
            errors.Clear();
            Time.time = Time.deltaTime = realTime = 0;
            Time.timeScale = 1;
            quitRequested = false;
            Application.persistentDataPath = dataPath;
            Screen.Reset();
            Load(firstScene);
        }

        public static void Frame(float seconds)
        {
            realTime += seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            StartPending();
            // Only Update is sent each frame here; Unity also calls FixedUpdate and LateUpdate and
            // runs coroutines.
            foreach (MonoBehaviour behaviour in behaviours.ToList())
                if (behaviour.started && !behaviour.destroyed && behaviour.isActiveAndEnabled)
                    Send(behaviour, "Update");
            LeanTween.Update(Time.deltaTime);
            Input.keysDown.Clear();
            foreach (Object obj in toDestroy.ToList())
                DestroyNow(obj);
            toDestroy.Clear();
            if (pendingScene != null)
                Load(pendingScene);
        }

        // Start for every active script that has not started yet: before a frame's input and its Updates.
        public static void StartPending()
        {
            foreach (MonoBehaviour behaviour in behaviours.ToList())
            {
                if (!behaviour.started && !behaviour.destroyed && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
        }

        public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }
        public static void MoveMouse(Vector3 position) { Input.mousePosition = position; }

        public static IEnumerable<GameObject> ActiveObjects()
        {
            return roots.ToList().SelectMany(Tree).Where(o => o.activeInHierarchy);
        }

        public static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
                foreach (GameObject o in Tree(child.gameObject))
                    yield return o;
        }

        internal static void Send(MonoBehaviour behaviour, string message)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
                messages[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (method == null)
                return;
            try
            {
                method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                errors.Add(e.InnerException);
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                Send(behaviour, "OnEnable");
        }

        // Awake (once) and OnEnable for every script of an object and its children that is now active.
        internal static void Activate(GameObject gameObject)
        {
            if (loading || !gameObject.activeInHierarchy)
                return;
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                if (!behaviour.destroyed && gameObject.activeInHierarchy)
                    Wake(behaviour);
            foreach (Transform child in gameObject.transform.children.ToList())
                Activate(child.gameObject);
        }

        internal static void Destroy(Object obj)
        {
            if (obj is object)
                toDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                behaviours.Remove(component as MonoBehaviour);
                return;
            }
            GameObject gameObject = (GameObject)obj;
            if (gameObject.destroyed)
                return;
            gameObject.transform.SetParent(null);
            roots.Remove(gameObject);
            keptOnLoad.Remove(gameObject);
            // Destroying here sends no OnDisable or OnDestroy, which Unity calls on the destroyed
            // scripts.
            foreach (GameObject o in Tree(gameObject).ToList())
            {
                o.destroyed = true;
                foreach (Component c in o.components)
                {
                    c.destroyed = true;
                    behaviours.Remove(c as MonoBehaviour);
                }
            }
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
            // Keeps the whole hierarchy of the target's root. Unity's DontDestroyOnLoad works only
            // on root objects and warns for a child.
            keptOnLoad.Add(gameObject.transform.root.gameObject);
        }

        internal static void LoadScene(string name) { pendingScene = name; }

        static void Load(string name)
        {
            pendingScene = null;
            foreach (GameObject root in roots.ToList())
                if (!keptOnLoad.Contains(root))
                    DestroyNow(root);
            activeScene = name;
            List<GameObject> before = roots.ToList();
            loading = true;
            try
            {
                // An unregistered scene name throws KeyNotFoundException here, while Unity logs an
                // error that the scene can't be loaded.
                sceneBuilders[name]();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject root in roots.Except(before).ToList())
                Activate(root);
        }

        // Copies the whole hierarchy; references inside it, events, lists and arrays point to the copies.
        internal static T Instantiate<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Copy(source, parent, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue)
                copy.transform.localPosition = position.Value;
            foreach (Object clone in map.Values)
                Remap(clone, map);
            Activate(copy);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            Transform transform = (Transform)source.transform.CloneShallow();
            transform.children = new List<Transform>();
            transform.parent = null;
            GameObject copy = new GameObject(source.name, transform);
            map[source] = copy;
            map[source.transform] = transform;
            foreach (Component component in source.components.Where(c => c != source.transform))
            {
                Component clone = (Component)component.CloneShallow();
                clone.gameObject = copy;
                map[component] = clone;
                copy.components.Add(clone);
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.awoken = behaviour.started = false;
                    behaviours.Add(behaviour);
                }
            }
            transform.SetParent(parent);
            if (!source.activeSelf)
                copy.SetActive(false);
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, transform, map);
            return copy;
        }

        static void Remap(Object clone, Dictionary<Object, Object> map)
        {
            for (Type type = clone.GetType(); type != typeof(Component) && type != typeof(GameObject) && type != typeof(Transform); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(clone);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                        field.SetValue(clone, mapped);
                    else if (value is UnityEventBase e)
                        field.SetValue(clone, e.CopyPersistent(map));
                    else if (value is Array array)
                    {
                        Array copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object element && map.TryGetValue(element, out Object mappedElement))
                                copy.SetValue(mappedElement, i);
                        field.SetValue(clone, copy);
                    }
                    else if (value is IList list && value.GetType().IsGenericType)
                    {
                        IList copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object element in list)
                            copy.Add(element is Object oe && map.TryGetValue(oe, out Object me) ? me : element);
                        field.SetValue(clone, copy);
                    }
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
    }
}
