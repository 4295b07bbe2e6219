// Stand-in for the Unity engine, its UI and its ad service: only the members that src/ and the
// example host call. It draws nothing and keeps no time; the host clicks buttons and fires the
// animation events itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Copies the original's object tree under the parent, with new components, then runs their Awake.
        public static T Instantiate<T>(T original, Transform parent) where T : Component
        {
            var made = new List<Component>();
            var copy = Copy(original.gameObject, parent.gameObject, made);
            made.ForEach(c => Call(c, "Awake"));
            return copy.GetComponent<T>();
        }

        static GameObject Copy(GameObject original, GameObject parent, List<Component> made)
        {
            var copy = new GameObject(original.name, parent);
            foreach (var c in original.components)
            {
                var n = c.Clone();
                n.gameObject = copy;
                copy.components.Add(n);
                made.Add(n);
            }
            original.children.ForEach(child => Copy(child, copy, made));
            return copy;
        }

        internal static void Call(Component c, string method)
        {
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);
        }
    }

    public class GameObject : Object
    {
        static readonly List<GameObject> made = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<GameObject> children = new List<GameObject>();
        public readonly Transform transform;

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            parent?.children.Add(this);
            made.Add(this);
        }

        public static GameObject Find(string name) => made.FindLast(g => g.name == name);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            // Start is never called by this stub; the host sends it with SendMessage, where Unity
            // calls it before the first frame.
            Call(c, "Awake");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? children.Select(g => g.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public void SendMessage(string method) => components.ForEach(c => Call(c, method));
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
        /// <summary>
        /// A shallow copy: fields pointing at the original's own objects still point there in the
        /// copy, where Unity's Instantiate remaps them to the copy's objects.
        /// </summary>
        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Transform : Component { }

    public class MonoBehaviour : Component
    {
        // Runs the coroutine to its end at once; its waits don't wait.
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext()) { }
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    public class Animator : Component
    {
        // The states played and the triggers set, in order, for the host to fire their clips' events.
        public static readonly List<string> Noted = new List<string>();
        public void Play(string state) => Noted.Add(state);
        public void SetTrigger(string trigger) => Noted.Add(trigger);
        /// <summary>
        /// Empty here; Unity's Rebind resets the animator to its default state.
        /// </summary>
        public void Rebind() { }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop, isPlaying;
        /// <summary>
        /// isPlaying stays true until Stop; in Unity it turns false once a clip that doesn't loop
        /// has ended.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public readonly string text;
        public TextAsset(string text) { this.text = text; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class SerializeField : Attribute { }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds) { }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    // Kept in a plain text file, one "key=value" a line: $PLAYERPREFS, else PlayerPrefs.txt in the working folder.
    public static class PlayerPrefs
    {
        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt";

        static Dictionary<string, string> Read()
        {
            var entries = new Dictionary<string, string>();
            foreach (var line in File.Exists(FilePath) ? File.ReadAllLines(FilePath) : new string[0])
            {
                var i = line.IndexOf('=');
                if (i > 0) entries[line.Substring(0, i)] = line.Substring(i + 1);
            }
            return entries;
        }

        static void Write(string key, string value)
        {
            var entries = Read();
            entries[key] = value;
            // Each set rewrites the file at once; Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            File.WriteAllLines(FilePath, entries.Select(e => e.Key + "=" + e.Value));
        }

        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static int GetInt(string key) => Read().TryGetValue(key, out var v) ? int.Parse(v) : 0;
        public static string GetString(string key) => Read().TryGetValue(key, out var v) ? v : "";
        public static void SetInt(string key, int value) => Write(key, value.ToString());
        public static void SetString(string key, string value) => Write(key, value);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        internal override Component Clone()
        {
            var copy = (Button)base.Clone();
            // The copy starts with no listeners; Unity's copy likewise drops listeners added by
            // AddListener but keeps those set in the editor.
            copy.onClick = new ButtonClickedEvent();
            return copy;
        }

        public class ButtonClickedEvent : List<Action>
        {
            public void AddListener(Action listener) => Add(listener);
            public void RemoveAllListeners() => Clear();
            // Calls the listeners held when the click began, as a listener may replace them.
            public void Invoke() => new List<Action>(this).ForEach(listener => listener());
        }
    }
}

namespace UnityEngine.Advertisements
{
    // A plain stand-in for the ad service: always ready, and a shown ad ends with Result.
    public static class Advertisement
    {
        public static ShowResult Result = ShowResult.Finished;
        public static bool IsReady(string placement) => true;
        public static void Show(string placement, ShowOptions options) => options.resultCallback(Result);
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public enum ShowResult { Failed, Skipped, Finished }
}
