// Stand-in for the engine's platform services: Time (advanced by Player.Step), Application,
// Screen (fixed 1080x1920), SystemInfo, Input (a key pressed by Finger.Press is down for one frame),
// Camera (no main camera),
// Handheld, Profiler, Debug (console + logMessageReceived), PlayerPrefs (a file under
// persistentDataPath), JsonUtility (System.Text.Json on fields), ColorUtility and the enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        internal static double Now;
        private static double _real;

        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float time { get { return (float)Now; } }
        /// <summary>
        /// Sums the dt values given to Advance, so it stands still between steps, whereas Unity's
        /// value is wall-clock time since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)_real; } }

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            Now += deltaTime;
            _real += dt;
        }

        internal static void ResetClock()
        {
            Now = 0;
            _real = 0;
            deltaTime = 0;
            timeScale = 1f;
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        English = 10,
        German = 15,
        Unknown = 42
    }

    public enum DeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static event LogCallback logMessageReceived;

        public static bool isMobilePlatform { get { return false; } }
        public static string streamingAssetsPath { get { return Player.StreamingAssetsPath; } }
        public static string persistentDataPath { get { return Player.PersistentDataPath; } }
        /// <summary>
        /// Fixed values, unlike Unity, which reports the project's version and the device's
        /// language.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static string unityVersion { get { return "5.6.0"; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        public static void Quit()
        {
            // Only sets a flag, where Unity's Quit closes the player.
            Player.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Prints the link instead of opening it as Unity does.
            Console.WriteLine("[OpenURL] " + url);
        }

        /// <summary>No advertising-id service on this device: answers false, never calls back.</summary>
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
        {
            return false;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            var handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }
    }

    public static class Debug
    {
        /// <summary>A release player: debug-only prefab parts (the liveticker clock's "DbgState" label) aren't there.</summary>
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message)
        {
            Write(LogType.Log, message == null ? "Null" : message.ToString(), "");
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message == null ? "Null" : message.ToString(), "");
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message == null ? "Null" : message.ToString(), "");
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        private static void Write(LogType type, string message, string stackTrace)
        {
            string prefix = type == LogType.Log ? "" : "[" + type + "] ";
            Console.WriteLine(prefix + message + (type == LogType.Exception ? "\n" + stackTrace : ""));
            if (Engine.LoopThread != 0 && Environment.CurrentManagedThreadId != Engine.LoopThread)
                Player.Post(() => Application.RaiseLog(message, stackTrace, type));
            else
                try { Application.RaiseLog(message, stackTrace, type); }
                catch (Exception e) { Console.WriteLine("[Exception] in logMessageReceived: " + e); }
        }
    }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                // Hex MD5 of the machine name, so machines with the same name share an id, whereas
                // Unity takes this id from platform device data.
                using (var md5 = MD5.Create())
                    return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName))).Replace("-", "").ToLowerInvariant();
            }
        }

        public static string deviceModel { get { return "PC"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
        public static string processorType { get { return RuntimeInformation.ProcessArchitecture.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        /// <summary>
        /// The memory the GC reports as available, in MB, rather than the device RAM that Unity
        /// reports; graphics memory and shader level are fixed at 0.
        /// </summary>
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static int graphicsMemorySize { get { return 0; } }
        public static int graphicsShaderLevel { get { return 0; } }
    }

    public enum KeyCode
    {
        None = 0,
        Tab = 9,
        Escape = 27,
        F5 = 286
    }

    /// <summary>No pointer; a key the player's finger presses (Finger.Press) is down for the next frame
    /// and up the frame after.</summary>
    public static class Input
    {
        private static readonly Dictionary<KeyCode, int> PressedInFrame = new Dictionary<KeyCode, int>();

        public static Vector3 mousePosition { get { return Vector3.zero; } }

        internal static void Press(KeyCode key)
        {
            PressedInFrame[key] = Engine.Frame + 1;
        }

        /// <summary>A new run counts frames from 0 again: no key is pressed.</summary>
        internal static void Reset()
        {
            PressedInFrame.Clear();
        }

        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            return PressedInFrame.TryGetValue(key, out frame) && frame == Engine.Frame;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            int frame;
            return PressedInFrame.TryGetValue(key, out frame) && frame + 1 == Engine.Frame;
        }
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>The UI has no world camera here.</summary>
        public static Camera main { get { return null; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Returns the screen point unchanged, where Unity projects it through the camera.
            return position;
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
        }

        public static void StopActivityIndicator()
        {
        }
    }

    public static class Profiler
    {
        public static uint GetTotalAllocatedMemory()
        {
            // Managed-heap figures from the GC, where Unity reports memory from its native
            // allocator.
            return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue);
        }

        public static uint GetTotalReservedMemory()
        {
            return (uint)Math.Min(GC.GetGCMemoryInfo().HeapSizeBytes, uint.MaxValue);
        }

        public static uint GetMonoUsedSize()
        {
            return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue);
        }
    }

    public static class ColorUtility
    {
        public static string ToHtmlStringRGB(Color color)
        {
            return ToByte(color.r).ToString("X2") + ToByte(color.g).ToString("X2") + ToByte(color.b).ToString("X2");
        }

        private static int ToByte(float f)
        {
            return Mathf.Clamp(Mathf.RoundToInt(f * 255f), 0, 255);
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Public fields and public properties are written and private [SerializeField] fields are
        /// not, whereas Unity's JsonUtility writes public and [SerializeField] fields and no
        /// properties.
        /// </summary>
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, Options);
        }

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), Options);
        }
    }

    /// <summary>Kept in playerprefs.json under persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        private static readonly object Gate = new object();
        private static Dictionary<string, JsonElement> _values;
        private static string _file;

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                var file = Path.Combine(Player.PersistentDataPath, "playerprefs.json");
                if (_values == null || _file != file)
                {
                    _file = file;
                    _values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
                        : new Dictionary<string, JsonElement>();
                }
                return _values;
            }
        }

        public static bool HasKey(string key)
        {
            lock (Gate) return Values.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            JsonElement v;
            lock (Gate) return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            JsonElement v;
            lock (Gate) return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, JsonSerializer.SerializeToElement(value ?? ""));
        }

        public static void SetInt(string key, int value)
        {
            Set(key, JsonSerializer.SerializeToElement(value));
        }

        public static void Save()
        {
            lock (Gate)
            {
                if (_values != null) File.WriteAllText(_file, JsonSerializer.Serialize(_values));
            }
        }

        private static void Set(string key, JsonElement value)
        {
            lock (Gate)
            {
                Values[key] = value;
                // Writes the whole file on each Set, where Unity keeps changes in memory until
                // Save or quit.
                Save();
            }
        }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public enum FontStyle
    {
        Normal,
        Bold,
        Italic,
        BoldAndItalic
    }
}
