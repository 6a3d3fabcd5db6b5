// Stand-in for Unity's runtime services: Time, Input (fed by the host), PlayerPrefs (a JSON file under
// persistentDataPath), Application, Resources (text assets copied beside the game), Debug, Screen, Handheld.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeSinceLevelLoad => time;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }
        internal static void Advance(float dt) { unscaledDeltaTime = dt; deltaTime = dt * timeScale; time += deltaTime; unscaledTime += dt; frameCount++; }
        internal static void Reset() { timeScale = 1; deltaTime = unscaledDeltaTime = time = unscaledTime = 0; frameCount = 0; }
    }

    public enum KeyCode { None, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow = 273, DownArrow, RightArrow, LeftArrow }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch { public int fingerId; public Vector2 position; public Vector2 deltaPosition; public TouchPhase phase; }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] frameTouches = new Touch[0];
        static bool controller;
        /// <summary>
        /// The mouse position is always zero.
        /// </summary>
        public static Vector3 mousePosition => Vector3.zero;

        // The host's side: what the player does for the next frame.
        public static void SimulateKeyDown(KeyCode key) => down.Add(key);
        public static void SimulateAxis(string axis, float value) => axes[axis] = value;
        public static void SimulateController(bool connected) => controller = connected;
        public static void SimulateTouch(Touch touch) => frameTouches = frameTouches.Append(touch).ToArray();
        internal static void EndFrame() { down.Clear(); frameTouches = new Touch[0]; }
        internal static void Reset() { EndFrame(); axes.Clear(); controller = false; }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyDown(string name) => down.Contains(Parse(name));
        /// <summary>
        /// True only in the frame in which the key was simulated, the same as GetKeyDown, unlike
        /// Unity, where GetKey stays true as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => down.Contains(key);
        public static bool GetKey(string name) => GetKeyDown(name);
        /// <summary>
        /// Always false, as are GetButtonDown and GetMouseButtonDown below.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => false;
        static KeyCode Parse(string name) => name switch { "left" => KeyCode.LeftArrow, "right" => KeyCode.RightArrow, "up" => KeyCode.UpArrow, "down" => KeyCode.DownArrow, _ => Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None };
        public static float GetAxis(string axis) => axes.TryGetValue(axis, out float v) ? v : 0;
        public static float GetAxisRaw(string axis) => GetAxis(axis);
        public static bool GetButtonDown(string button) => false;
        public static bool GetMouseButtonDown(int button) => false;
        public static string[] GetJoystickNames() => controller ? new[] { "Controller" } : new string[0];
        public static int touchCount => frameTouches.Length;
        public static Touch[] touches => frameTouches;
        public static Touch GetTouch(int i) => frameTouches[i];
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, JsonElement> Values => values ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
        internal static void Reload() => values = null;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = JsonSerializer.SerializeToElement(value);
        public static void SetFloat(string key, float value) => Values[key] = JsonSerializer.SerializeToElement(value);
        public static void SetString(string key, string value) => Values[key] = JsonSerializer.SerializeToElement(value);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".pixeldodgers");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// The platform is always Android and the language always English.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static bool isEditor => false;
        public static string version => "1.0";
        public static int targetFrameRate = 30;
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        public static void Quit() => Engine.QuitRequested = true;
        public static void LoadLevel(string name) => Engine.RequestLoad(name);
        /// <summary>
        /// The index is ignored and the current scene is loaded again, unlike Unity, which loads
        /// the scene at that build index.
        /// </summary>
        public static void LoadLevel(int index) => Engine.RequestLoad(Engine.CurrentScene);
        public static string loadedLevelName => Engine.CurrentScene;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            // Only a .txt file is found, and it always comes back as a TextAsset, unlike Unity,
            // which loads assets of any type.
            string file = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
        public static void LogException(Exception e) => Console.WriteLine("EXCEPTION: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
    }

    public static class Screen
    {
        public static int width = 720, height = 1280;
        public static float dpi = 320;
    }

    public static class Handheld
    {
        public static int Vibrations { get; private set; }
        public static void Vibrate() { Vibrations++; Debug.Log("Vibrate"); }
    }
}
