// Stand-in for Unity's static services: Application, Screen, Time, Input, Debug, PlayerPrefs,
// Resources, WaitForSeconds, TouchScreenKeyboard and attributes. The phone is an 800x480 Android
// device; input is what the host injected for the current frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { Android }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        static string dataPath;

        /// <summary>The setting PERSISTENT_DATA_PATH, or data/files in the working directory.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                    persistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "data/files";
                return dataPath;
            }
            set
            {
                dataPath = Path.GetFullPath(value).TrimEnd('/');
                Directory.CreateDirectory(dataPath);
                PlayerPrefs.Reload();
            }
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(string name) { PlayerLoop.pendingLevel = name; }

        public static void Quit() { PlayerLoop.QuitRequested = true; }

        /// <summary>Written at the end of the frame, relative to persistentDataPath.</summary>
        public static void CaptureScreenshot(string filename) { PlayerLoop.pendingShots.Add(filename); }

        internal static void WriteScreenshot(string filename)
        {
            string path = Path.GetFullPath(persistentDataPath + "/" + filename);
            // The file is a plain black image of the screen's size; Unity's holds the rendered
            // frame.
            Texture2D shot = new Texture2D(Screen.width, Screen.height);
            for (int y = 0; y < Screen.height; y++)
                for (int x = 0; x < Screen.width; x++) shot.SetPixel(x, y, new Color(0, 0, 0, 1));
            try { File.WriteAllBytes(path, shot.EncodeToPNG()); }
            catch (IOException e) { Debug.LogError("CaptureScreenshot failed: " + e.Message); return; }
            PlayerLoop.Log("screenshot " + path);
        }
    }

    public static class Screen
    {
        public static int width { get { return 800; } }
        public static int height { get { return 480; } }
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// Fixed at one sixtieth of a second, where Unity measures each frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
    }

    public enum TouchPhase { Began, Moved, Ended }

    public enum KeyCode { None, Escape }

    public struct Touch
    {
        /// <summary>Screen point, y up from the bottom.</summary>
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        static bool mouseDown, mouseUp;
        static Vector3 mouse;

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static Vector3 mousePosition { get { return mouse; } }
        /// <summary>
        /// Always zero; Unity reads the device's accelerometer.
        /// </summary>
        public static Vector3 acceleration { get { return Vector3.zero; } }

        /// <summary>Host control: a touch for this frame, in host coordinates (y down from the top).</summary>
        public static void AddTouch(float x, float y, TouchPhase phase)
        {
            touches.Add(new Touch { position = new Vector2(x, Screen.height - y), phase = phase });
        }

        /// <summary>Host control: mouse button 0 pressed and released at a host point this frame.</summary>
        public static void Tap(float x, float y)
        {
            mouse = new Vector3(x, Screen.height - y, 0);
            mouseDown = mouseUp = true;
            GUI.tap = new Vector2(x, y);
        }

        /// <summary>Host control: a key released this frame.</summary>
        public static void KeyUp(KeyCode key) { keysUp.Add(key); }

        internal static void EndFrame()
        {
            touches.Clear();
            keysUp.Clear();
            mouseDown = mouseUp = false;
            GUI.tap = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { PlayerLoop.Log(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { PlayerLoop.Log("warning: " + message); }
        public static void LogError(object message) { PlayerLoop.Log("error: " + message); }
    }

    /// <summary>Int and string values, kept in a file under persistentDataPath by Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static string FilePath { get { return Application.persistentDataPath + "/playerprefs.json"; } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    string path = FilePath;
                    values = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        internal static void Reload() { values = null; }

        public static void SetInt(string key, int value) { Values[key] = JsonSerializer.SerializeToElement(value); }
        public static void SetString(string key, string value) { Values[key] = JsonSerializer.SerializeToElement(value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static string GetString(string key) { return GetString(key, string.Empty); }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        /// <summary>
        /// Nothing else writes the file, so values set without calling Save are lost when the
        /// process ends, whereas Unity also saves them on quitting.
        /// </summary>
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
    }

    /// <summary>Reads Resources/PATH.png as a Texture2D or Resources/PATH.wav as an AudioClip.</summary>
    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            string file = Path.Combine(Root, path);
            if (File.Exists(file + ".png"))
            {
                Texture2D t = new Texture2D(0, 0);
                t.LoadImage(File.ReadAllBytes(file + ".png"));
                t.name = path;
                return t;
            }
            if (File.Exists(file + ".wav")) return new AudioClip { name = path };
            return null;
        }

        /// <summary>
        /// Does nothing here; Unity frees assets that nothing refers to.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum TouchScreenKeyboardType { Default }

    public class TouchScreenKeyboard
    {
        /// <summary>Host control: the keyboard opened last, whose text the host sets.</summary>
        public static TouchScreenKeyboard Last;
        public string text;

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type)
        {
            Last = new TouchScreenKeyboard { text = text };
            return Last;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
