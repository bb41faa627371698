// Stand-in for Unity's services (not Unity): Time on the host's frame clock, Debug to stderr, PlayerPrefs kept in
// memory, Resources reading text assets from the shipped data folder (art is a blank placeholder, prefabs are the
// generic prefab), Input fed by the host, and blank components for the camera, audio and colliders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static TextWriter Out = Console.Error;
        public static void Log(object message) { Out.WriteLine(message); }
        public static void LogException(Exception e) { Out.WriteLine("exception: " + e); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetString(string key, string value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static void DeleteAll() { values.Clear(); }
        /// <summary>
        /// Empty body: nothing is written anywhere, whereas Unity's Save writes the preferences to
        /// disk.
        /// </summary>
        public static void Save() { }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                foreach (string ext in new[] { ".xml", ".txt", ".json", ".bytes" })
                {
                    string file = Path.Combine(EngineHost.ResourcesPath, path + ext);
                    if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
                }
                if (type == typeof(TextAsset)) return null;
            }
            if (type == typeof(Object) || type == typeof(GameObject)) return Prefab.Asset(path);
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject holder = Prefab.Asset(path);
                Component c = holder.AddComponent(type);
                if (c is UIAtlas atlas)   // 空白图集：几帧空白精灵（帧动画取第一帧）
                    for (int i = 0; i < UISpriteAnimation.BlankFrames; i++) atlas.spriteList.Add(new UISpriteData { name = holder.name + i });
                return c;
            }
            // Any other type gets a fresh blank instance named after the path, so for these types
            // a missing asset does not yield null here; Unity's Resources.Load returns null when
            // no asset exists at the path.
            Object art = (Object)Activator.CreateInstance(type, true);
            art.name = Path.GetFileName(path);
            return art;
        }
        public static void UnloadUnusedAssets() { }
    }

    public static class Application
    {
        public static bool runInBackground;
        public static bool isPlaying = true;
        public static void Quit() { EngineHost.QuitRequested = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed size unless code assigns it; Unity reports the actual window or display size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout;
    }

    public enum KeyCode { None = 0, Return = 13, Escape = 27, Space = 32 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        // 没有触屏：宿主只送按键
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index"); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        // 宿主调用：本帧按下的键、触摸
        public static void PressKey(KeyCode key) { down.Add(key); }
        internal static void EndFrame() { down.Clear(); }
        internal static void Clear() { EndFrame(); }
    }

    public class Texture : Object { public int width, height; }
    public class Material : Object { public int renderQueue = 2000; }
    public class AudioClip : Object { public float length; }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Returns whatever Camera the search finds; Unity's Camera.main returns only the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
        public Rect rect;
        public float orthographicSize = 1f;
        /// <summary>
        /// Only shifts the point by half the screen size and ignores the camera's transform and
        /// projection, which Unity's WorldToScreenPoint applies.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x + Screen.width / 2f, p.y + Screen.height / 2f, p.z); }
    }

    public class AudioListener : Behaviour { }
    public class Renderer : Component { public Bounds bounds; }
    public class Collider : Component { public bool enabled = true; }
    public class BoxCollider : Collider { public Vector3 center; public Vector3 size; }

    public class AudioSource : Behaviour
    {
        float startedAt = -1f;
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public void Play() { startedAt = Time.time; }
        public void Stop() { startedAt = -1f; }
        public bool isPlaying { get { return startedAt >= 0 && clip != null && (loop || Time.time - startedAt < clip.length); } }
    }

    public class Animator : Behaviour { }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
