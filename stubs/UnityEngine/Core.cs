// Stand-in for the Unity engine (UnityEngine): Time, Screen, Debug, PlayerPrefs, assets, Camera, Animator, Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at one thirtieth of a second here, while in Unity it is the real time the last
        /// frame took.
        /// </summary>
        public static float deltaTime => 1f / 30f;
        public static int frameCount { get; internal set; }

        // Seconds since EngineLoop.Reset, a fixed step per frame.
        public static float time => (float)(frameCount / 30.0);
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;

        /// <summary>
        /// The new size applies at once in this stub, while Unity applies a resolution change only
        /// when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogWarning(object message) => Console.Out.WriteLine(message);
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
    }

    // Kept in PlayerPrefs.json in the current directory as key -> "i:"/"f:"/"s:" + value.
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> data;
        private static string FilePath => Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.json");

        // Loaded on first access.
        private static Dictionary<string, string> Data => data ??= (File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : null) ?? new Dictionary<string, string>();

        // The stored value when it has this type's prefix, else null.
        private static string Get(string key, string prefix) => Data.TryGetValue(key, out string v) && v.StartsWith(prefix, StringComparison.Ordinal) ? v.Substring(prefix.Length) : null;

        private static void Set(string key, string value)
        {
            Data[key] = value;
            // Each change is written to the file at once here, while Unity keeps changes in memory
            // until Save or quit.
            Save();
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, "i:") is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Get(key, "f:") is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetFloat(string key, float value) => Set(key, "f:" + value.ToString(CultureInfo.InvariantCulture));
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, "s:") ?? defaultValue;
        public static void SetString(string key, string value) => Set(key, "s:" + value);
        public static bool HasKey(string key) => Data.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            Data.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Data.Clear();
            Save();
        }

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));

        // The next access reloads the file (a restart of the game).
        internal static void Drop() => data = null;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }

        public override string ToString() => text;
    }

    // A blank placeholder for missing art.
    public class Sprite : Object
    {
        /// <summary>
        /// Always 1 by 1 here, whereas a Unity sprite's bounds follow its texture and pixels per
        /// unit.
        /// </summary>
        public Bounds bounds { get; } = new Bounds { size = new Vector3(1, 1, 0) };
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }

        internal override void CopyFrom(Component source, Func<Object, Object> remap)
        {
            sprite = ((SpriteRenderer)source).sprite;
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        // The last trigger set (stand-in addition, for tests).
        public string lastTrigger { get; private set; }

        public void SetTrigger(string name) => lastTrigger = name;

        internal override void CopyFrom(Component source, Func<Object, Object> remap)
        {
            base.CopyFrom(source, remap);
            runtimeAnimatorController = ((Animator)source).runtimeAnimatorController;
        }
    }

    public class BoxCollider2D : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        // The first enabled Camera on an active object, depth first over the scene.
        public static Camera main => EngineLoop.ActiveObjects().SelectMany(g => g.components.OfType<Camera>()).FirstOrDefault(c => c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Treats the camera as orthographic and unrotated, while Unity uses the camera's
            // actual projection.
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 at = transform.position;
            return new Vector3((p.x - Screen.width / 2f) * unit + at.x, (p.y - Screen.height / 2f) * unit + at.y, p.z);
        }

        internal override void CopyFrom(Component source, Func<Object, Object> remap)
        {
            base.CopyFrom(source, remap);
            orthographicSize = ((Camera)source).orthographicSize;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenuAttribute : Attribute
    {
        public readonly string menuItem;

        public ContextMenuAttribute(string itemName)
        {
            menuItem = itemName;
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // Stand-in addition: the host registers prefabs and assets under a path.
        public static void Register(string path, Object asset) => assets[path] = asset;
        internal static void Clear() => assets.Clear();

        // A registered asset, else for a TextAsset the file Resources/<path>.* in the output folder.
        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out Object asset) && asset is T found)
            {
                return found;
            }
            if (typeof(T) != typeof(TextAsset))
            {
                return null;
            }
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault() : null;
            if (file == null)
            {
                return null;
            }
            TextAsset text = new TextAsset(File.ReadAllText(file));
            text.name = Path.GetFileName(path);
            return text as T;
        }
    }
}
