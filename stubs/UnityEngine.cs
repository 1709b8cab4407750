// Stand-in for the Unity engine, written from what the game's scripts call: objects and their
// components, Awake and FixedUpdate, coroutines and time. In place of a screen and speakers it prints
// one line for each thing a player would see or hear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static void Destroy(Object obj)
        {
            // The scripts destroy only GameObjects; children go with their parent at once.
            GameObject root = (GameObject)obj;
            foreach (GameObject o in GameObject.all.Where(o => o.IsUnder(root)))
                o.destroyed = true;
            GameObject.all.RemoveAll(o => o.destroyed);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            // Copies only this object and its components, each a shallow memberwise copy; Unity's
            // Instantiate also copies the children.
            GameObject copy = new GameObject(original.name, parent.gameObject);
            copy.tag = original.tag;
            copy.activeSelf = original.activeSelf;
            copy.components.Clear();
            foreach (Component component in original.components)
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour script)
                    script.awoken = false;
                copy.components.Add(clone);
            }
            GameObject.Wake(copy);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        // No shown or hidden lines while a scene is built and woken.
        internal static bool loading;

        public string tag;
        public GameObject parent;
        public bool activeSelf = true;
        internal List<Component> components = new List<Component>();
        internal bool kept, destroyed;

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            this.parent = parent;
            // Every object here is a UI object, so its transform is a RectTransform.
            AddComponent<RectTransform>();
            all.Add(this);
        }

        public Transform transform
        {
            get { return GetComponent<Transform>(); }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (parent == null || parent.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            if (value != activeSelf && !loading)
                Console.WriteLine(name + (value ? " shown" : " hidden"));
            activeSelf = value;
            if (value)
                Wake(this);
        }

        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return all.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }

        internal bool IsUnder(GameObject root)
        {
            return root == null || this == root || (parent != null && parent.IsUnder(root));
        }

        // Awake runs once for each script, when its object is first active; null wakes them all.
        internal static void Wake(GameObject root)
        {
            foreach (GameObject o in all.ToList())
                foreach (MonoBehaviour script in o.components.OfType<MonoBehaviour>().ToList())
                    if (!script.awoken && !o.destroyed && o.activeInHierarchy && o.IsUnder(root))
                    {
                        script.awoken = true;
                        // Only Awake is sent here; Unity also sends OnEnable and, before the first
                        // update, Start.
                        script.Call("Awake");
                    }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal bool awoken;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            routines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        // Engine messages and animation events are found by name, private or not.
        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    public class Coroutine
    {
        private MonoBehaviour owner;
        private Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private float wait;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        // Runs to the next yield; false once the routine has ended or its object is gone.
        internal bool Step()
        {
            // A coroutine stops here only when its object is destroyed; in Unity, deactivating the
            // object also stops it.
            if (owner.gameObject.destroyed)
                return false;
            wait -= Time.deltaTime;
            if (wait > 0.0001f)
                return true;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                    stack.Pop();
                else if (top.Current is IEnumerator inner)
                    stack.Push(inner);
                else
                {
                    if (top.Current is WaitForSeconds pause)
                        wait = pause.seconds;
                    return true;
                }
            }
            return false;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            // Fixed at 0.02 everywhere; in Unity this holds only inside FixedUpdate at the default
            // fixed step, and elsewhere deltaTime is the last frame's duration.
            get { return 0.02f; }
        }

        // Each step calls FixedUpdate on the active, enabled scripts, then moves each coroutine on.
        internal static void Run(float seconds)
        {
            for (int step = 0; step < Math.Round(seconds / deltaTime); step++)
            {
                // Only FixedUpdate is sent; Update is never called here, unlike Unity, which calls
                // it once per rendered frame.
                foreach (GameObject o in GameObject.all.ToList())
                    foreach (MonoBehaviour script in o.components.OfType<MonoBehaviour>().ToList())
                        if (script.awoken && script.enabled && !o.destroyed && o.activeInHierarchy)
                            script.Call("FixedUpdate");
                foreach (Coroutine coroutine in MonoBehaviour.routines.ToList())
                    if (!coroutine.Step())
                        MonoBehaviour.routines.Remove(coroutine);
            }
        }
    }

    public class Transform : Component
    {
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;
        public Rect rect;
    }

    public struct Rect
    {
        public float width, height;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1, 1, 1, 1); }
        }
    }

    public static class Mathf
    {
        public static float Min(float a, float b)
        {
            return Math.Min(a, b);
        }

        public static float Max(float a, float b)
        {
            return Math.Max(a, b);
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public static class Application
    {
        internal static bool quit;

        public static void Quit()
        {
            Console.WriteLine("Game quits");
            quit = true;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        public void Play()
        {
            Console.WriteLine(gameObject.name + " plays " + (clip == null ? "nothing" : clip.name) + " at volume " + volume.ToString("0.##", CultureInfo.InvariantCulture));
        }

        public void Pause()
        {
            Console.WriteLine(gameObject.name + " paused");
        }
    }

    public class Animator : Behaviour
    {
        // Animation events: for a trigger, the methods its animation calls on the object's scripts.
        internal Dictionary<string, string[]> events = new Dictionary<string, string[]>();

        public void SetTrigger(string name)
        {
            Console.WriteLine(gameObject.name + " trigger " + name);
            // The trigger's events run at once, inside SetTrigger; in Unity, SetTrigger only sets
            // a parameter and the events fire later as the animation plays.
            if (events.TryGetValue(name, out string[] methods))
                foreach (string method in methods)
                    foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>())
                        script.Call(method);
        }
    }
}
