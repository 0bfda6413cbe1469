// Stand-in for the Unity engine's runtime services: Time, Application, Debug, Input, Screen, SystemInfo, PlayerPrefs, Resources and TextAsset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319 }

    /// <summary>Frame time, driven by the host's frames.</summary>
    public static class Time
    {
        static float scale = 1;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Here this is the sum of the host's frame times, the same as unscaledTime, while Unity
        /// measures real wall-clock time.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0, value); }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * scale;
            unscaledTime += dt;
            time += deltaTime;
        }

        internal static void Reset()
        {
            scale = 1;
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
            frameCount = 0;
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static LogCallback handlers;

        public static event LogCallback logMessageReceived
        {
            add { handlers += value; }
            remove { handlers -= value; }
        }

        public static RuntimePlatform platform { get { return EngineHost.Platform; } }
        /// <summary>
        /// Always false in this stub, while Unity gives true when running in the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static NetworkReachability internetReachability { get { return EngineHost.InternetReachability; } }
        public static int loadedLevel { get { return EngineHost.loadedLevel; } }
        public static string loadedLevelName { get { return EngineHost.loadedLevelName; } }

        /// <summary>
        /// Here this only sets EngineHost.QuitRequested, while the Unity player closes the
        /// application.
        /// </summary>
        public static void Quit() { EngineHost.QuitRequested = true; }

        /// <summary>The level is loaded at the end of the frame.</summary>
        public static void LoadLevel(int index) { EngineHost.RequestLoad(index); }

        public static void LoadLevel(string name) { EngineHost.RequestLoad(name); }

        internal static void ClearLogHandlers() { handlers = null; }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback h = handlers;
            if (h != null)
                h(condition, stackTrace, type);
        }
    }

    public static class Debug
    {
        [ThreadStatic] static bool inLog;

        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Log); }
        public static void LogException(Exception exception) { Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace); }

        static void Write(object message, LogType type, string stackTrace = "")
        {
            string text = message == null ? "Null" : message.ToString();
            if (EngineHost.LogToConsole)
                Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            if (inLog)
                return;
            inLog = true;
            try
            {
                Application.RaiseLog(text, stackTrace ?? string.Empty, type);
            }
            finally
            {
                inLog = false;
            }
        }
    }

    public static class Input
    {
        /// <summary>True in the frame after the host pressed the key.</summary>
        public static bool GetKeyUp(KeyCode key) { return EngineHost.keysUp.Contains(key); }

        public static int touchCount { get { return EngineHost.TouchCount; } }
    }

    public static class Screen
    {
        public static int width { get { return EngineHost.ScreenWidth; } }
        public static int height { get { return EngineHost.ScreenHeight; } }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return EngineHost.OperatingSystem; } }
    }

    public static class Resources
    {
        /// <summary>The asset the host registered at that path, or null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            return EngineHost.Resource(path) as T;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    /// <summary>Saved values, kept in one file (EngineHost.PlayerPrefsFile) from Save to the next start.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> values;
        static string loadedFrom;

        /// <summary>
        /// Values are kept as type/value pairs in a JSON file at EngineHost.PlayerPrefsFile. They
        /// are read on first use and read again whenever that path changes, which drops unsaved
        /// changes. Unity keeps them in a platform store instead.
        /// </summary>
        static Dictionary<string, string[]> Values
        {
            get
            {
                if (values == null || loadedFrom != EngineHost.PlayerPrefsFile)
                {
                    loadedFrom = EngineHost.PlayerPrefsFile;
                    values = File.Exists(loadedFrom)
                        ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(loadedFrom))
                        : new Dictionary<string, string[]>();
                }
                return values;
            }
        }

        static string Get(string key, string type)
        {
            string[] v;
            return Values.TryGetValue(key, out v) && v[0] == type ? v[1] : null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, "int");
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, "string") ?? defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = new[] { "int", value.ToString(CultureInfo.InvariantCulture) }; }
        public static void SetString(string key, string value) { Values[key] = new[] { "string", value }; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            Dictionary<string, string[]> v = Values;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(loadedFrom)));
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(v));
        }
    }
}
