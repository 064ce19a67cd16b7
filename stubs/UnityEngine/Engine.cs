// Stand-in for Unity's engine services: Time, Input, scenes, PlayerPrefs, JsonUtility, Resources, Debug, Application, attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public struct Touch
    {
        public int fingerId;
    }

    public static class Input
    {
        internal static bool held, down, up;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount { get; internal set; }

        /// <summary>
        /// Only button 0 ever reports here; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static Touch GetTouch(int index)
        {
            if (index >= touchCount)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return new Touch { fingerId = index };
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only, unlike Unity, which saves them to disk between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class JsonUtility
    {
        // like Unity's serializer: public fields only, no properties
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        foreach (var property in info.Properties.Where(p => !(p.AttributeProvider is FieldInfo)).ToList())
                        {
                            info.Properties.Remove(property);
                        }
                    }
                }
            }
        };

        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load<Object>(path); }

        public static T Load<T>(string path) where T : Object
        {
            // A missing Sprite or AudioClip path yields a blank object named after the path and
            // caches it, where Unity returns null. Other missing types give null in both.
            if (!Host.resources.TryGetValue(path, out var found) && (typeof(T) == typeof(Sprite) || typeof(T) == typeof(AudioClip)))
            {
                found = (Object) Activator.CreateInstance(typeof(T));
                found.name = path;
                Host.resources[path] = found;
            }
            return found as T;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
    }

    public static class Application
    {
        /// <summary>
        /// Only prints; the process keeps running, unlike a Unity player build, which quits.
        /// </summary>
        public static void Quit() { Console.WriteLine("[app] quit"); }
        public static void OpenURL(string url) { Console.WriteLine("[app] open " + url); }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;

        public GameObject[] GetRootGameObjects() { return Host.Roots(); }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Host.LoadScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Host.sceneName }; }
    }
}

namespace AOT
{
    public class MonoPInvokeCallbackAttribute : System.Attribute
    {
        public MonoPInvokeCallbackAttribute(System.Type type) { }
    }
}
