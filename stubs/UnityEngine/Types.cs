// Stand-in for the Unity engine (not to be had here): values, device state and services that the
// game's scripts use. Input is what the start feeds for one frame.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Unity's tolerance grows with the larger of the two magnitudes, but this stub uses a fixed
    /// 1e-6. Two large values one float step apart can therefore count as equal in Unity and
    /// unequal here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        // Degrees about z, then x, then y, as Unity turns.
        public static Quaternion Euler(float x, float y, float z)
        {
            Func<float, float> half = d => d * Mathf.Deg2Rad / 2f;
            return new Quaternion(0f, (float)Math.Sin(half(y)), 0f, (float)Math.Cos(half(y)))
                * new Quaternion((float)Math.Sin(half(x)), 0f, 0f, (float)Math.Cos(half(x)))
                * new Quaternion(0f, 0f, (float)Math.Sin(half(z)), (float)Math.Cos(half(z)));
        }

        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)Math.PI / 180f;
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static bool Approximately(float a, float b) { return Math.Abs(a - b) < 1e-6f; }
        public static float MoveTowards(float current, float target, float maxDelta)
        {
            return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        /// <summary>
        /// This gives game time fed by the frames, not wall-clock time since start as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
    }

    public enum ScreenOrientation { Portrait, LandscapeLeft }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920, and safeArea is the whole of it whatever the
        /// orientation. Unity reports the device's real screen and safe area.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
        public static ScreenOrientation orientation { get; set; }
    }

    public enum KeyCode { Escape }
    public enum TouchPhase { Moved }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        private static readonly List<KeyCode> _keys = new List<KeyCode>();
        private static Vector2? _swipe;

        public static bool backButtonLeavesApp { get; set; }
        public static bool GetKeyDown(KeyCode key) { return _keys.Contains(key); }
        public static int touchCount { get { return _swipe.HasValue ? 1 : 0; } }
        /// <summary>
        /// The index is ignored and the phase is always Moved. Unity gives the touch actually at
        /// that index.
        /// </summary>
        public static Touch GetTouch(int index) { return new Touch { phase = TouchPhase.Moved }; }

        public static float GetAxis(string axisName)
        {
            Vector2 swipe = _swipe ?? new Vector2();
            return axisName == "Mouse X" ? swipe.x : axisName == "Mouse Y" ? swipe.y : 0f;
        }

        public static void PressKey(KeyCode key) { _keys.Add(key); }
        public static void Swipe(float dx, float dy) { _swipe = new Vector2(dx, dy); }

        internal static void EndFrame()
        {
            _keys.Clear();
            _swipe = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Only the type name and message are printed, without the stack trace that Unity logs.
        /// </summary>
        public static void LogException(Exception exception) { Console.WriteLine(exception.GetType().Name + ": " + exception.Message); }
    }

    public static class Application
    {
        /// <summary>
        /// The version is fixed here. Unity gives the version set for the build.
        /// </summary>
        public static string version { get { return "1.0.0"; } }

        // The setting VIEWER_DATA_PATH names the folder; else one in the temporary folder.
        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(Environment.GetEnvironmentVariable("VIEWER_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "viewer-data")).FullName; }
        }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            return _assets.TryGetValue(path, out asset) ? asset : null;
        }

        /// <summary>The start registers its prefabs; a prefab is not part of the scene.</summary>
        public static void Register(string path, GameObject prefab)
        {
            GameObject.Scene.Remove(prefab);
            _assets[path] = prefab;
        }
    }

    public class Camera : Behaviour { }
    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
    }

    public class MeshRenderer : Component
    {
        public Material material { get; } = new Material();
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        private readonly byte[] _data;
        internal Texture2D(string name, byte[] data) { this.name = name; _data = data; }
        public byte[] GetRawTextureData() { return _data; }
    }

    // No Java VM here: calls on Android objects do nothing and answer default values.
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void Set<T>(string fieldName, T value) { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
