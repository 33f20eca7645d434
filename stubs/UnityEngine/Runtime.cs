// Stand-in for the Unity 4 engine API (plain, for running the game's scripts under .NET).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    /// <summary>Deterministic: every frame lasts 1/60 s of real time and 1/60 * timeScale of game time.</summary>
    public static class Time
    {
        const double Frame = 1.0 / 60.0;
        internal static double now, real;
        static float dt = (float)Frame, scale = 1f;

        public static float deltaTime { get { return dt; } }
        public static float time { get { return (float)now; } }
        public static float timeScale { get { return scale; } set { scale = value; } }
        public static float realtimeSinceStartup { get { return (float)real; } }
        public static int frameCount { get { return Engine.frameCount; } }

        internal static void Advance() { dt = (float)(Frame * scale); now += Frame * scale; real += Frame; }
        internal static void Reset() { now = real = 0; scale = 1f; dt = (float)Frame; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 640;   // setters: stand-in
        public static int height { get; set; } = 1136;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;

        internal static void Reset()
        {
            width = 640; height = 1136; orientation = ScreenOrientation.Portrait;
            autorotateToPortrait = autorotateToPortraitUpsideDown = autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static LogCallback logCallback;
        static string _dataPath;

        /// <summary>Stand-in setter: the host or a test chooses the folder (null: a folder under the temp dir).</summary>
        public static string persistentDataPath
        {
            get { var p = _dataPath ?? Path.Combine(Path.GetTempPath(), "unity-standin-data"); Directory.CreateDirectory(p); return p; }
            set { _dataPath = value; }
        }

        /// <summary>
        /// Always Android, whatever the host, unlike Unity, which reports the platform the player
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        /// <summary>Stand-in: the level names asked to load (only LoadLevel builds one, from levelBuilders).</summary>
        public static readonly List<string> loadedLevels = new List<string>();
        /// <summary>Stand-in: the scenes that LoadLevel builds, by name, as the start registers them.</summary>
        public static readonly Dictionary<string, Action> levelBuilders = new Dictionary<string, Action>();

        /// <summary>
        /// The builder runs inside this call, unlike Unity, which does not finish loading the level
        /// during the call.
        /// </summary>
        public static void LoadLevel(string name) { loadedLevels.Add(name); Action build; if (levelBuilders.TryGetValue(name, out build)) build(); }
        public static void LoadLevelAdditive(string name) { loadedLevels.Add(name); }
        /// <summary>
        /// Loads nothing, and the operation finishes after a fixed two frames, unlike Unity, where
        /// it finishes once the level has loaded.
        /// </summary>
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { loadedLevels.Add(levelName); return new AsyncOperation(2); }
        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }

        internal static void Reset()
        {
            logCallback = null; loadedLevels.Clear(); levelBuilders.Clear();
            targetFrameRate = -1; backgroundLoadingPriority = ThreadPriority.BelowNormal;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Frees nothing; the operation just finishes after one frame, unlike Unity, which unloads
        /// assets no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(1); }
    }

    public static class Debug
    {
        static bool s_busy;

        public static void Log(object message) { Write(LogType.Log, message, ""); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, ""); }
        public static void LogError(object message) { Write(LogType.Error, message, ""); }

        static void Write(LogType type, object message, string trace)
        {
            string s = message == null ? "Null" : message.ToString();
            (type == LogType.Log ? Console.Out : Console.Error).WriteLine(s);
            var cb = Application.logCallback;
            if (cb == null || s_busy) return;
            s_busy = true;
            try { cb(s, trace ?? "", type); }
            finally { s_busy = false; }
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            // Hashes the machine name, unlike Unity, which takes the identifier from the device.
            get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
        }
        public static string deviceName { get { return Environment.MachineName; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        internal int _finger;
        internal Vector2 _pos;
        internal TouchPhase _phase;

        public int fingerId { get { return _finger; } }
        public Vector2 position { get { return _pos; } }
        public TouchPhase phase { get { return _phase; } }
    }

    public static class Input
    {
        static readonly List<Touch> s_queued = new List<Touch>();
        static Touch[] s_current = new Touch[0];

        public static Touch[] touches { get { return (Touch[])s_current.Clone(); } }

        /// <summary>Stand-in: queues a touch for the next frame only.</summary>
        public static void FeedTouch(int fingerId, TouchPhase phase, Vector2 position)
        {
            s_queued.Add(new Touch { _finger = fingerId, _pos = position, _phase = phase });
        }

        internal static void BeginFrame() { s_current = s_queued.ToArray(); s_queued.Clear(); }
        internal static void EndFrame() { s_current = new Touch[0]; }
        internal static void Reset() { s_queued.Clear(); s_current = new Touch[0]; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int lastFrame;
        internal double waitUntil = double.NegativeInfinity;
        internal object op;
        internal Coroutine waitingOn;
        internal List<Coroutine> waiters;

        internal Coroutine() { }

        internal bool Ready()
        {
            if (done || waitingOn != null || lastFrame >= Engine.frameCount) return false;
            if (op is WWW w) return w.isDone;
            if (op is AsyncOperation a) return a.isDone;
            return Time.now >= waitUntil - 1e-6;
        }
    }

    /// <summary>Completes after the given number of frames, its progress going from 0 to 1.</summary>
    public class AsyncOperation : YieldInstruction
    {
        int _left, _total;

        internal AsyncOperation(int frames) { _left = _total = frames; Engine.operations.Add(this); }

        public bool isDone { get { return _left <= 0; } }
        public float progress { get { return _total == 0 ? 1f : 1f - (float)_left / _total; } }
        internal void Tick() { if (_left > 0) _left--; }
    }

    /// <summary>A real HTTP GET, done in the background; the coroutine scheduler polls isDone.</summary>
    public sealed class WWW
    {
        static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool _done;
        byte[] _bytes;
        string _error;

        public WWW(string url)
        {
            System.Threading.Tasks.Task.Run(async () =>
            {
                try
                {
                    using (var r = await s_http.GetAsync(url).ConfigureAwait(false))
                    {
                        _bytes = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                }
                catch (Exception e) { _error = string.IsNullOrEmpty(e.Message) ? e.GetType().Name : e.Message; }
                finally { _done = true; }
            });
        }

        public bool isDone { get { return _done; } }
        public string error { get { return _done ? _error : null; } }
        public byte[] bytes { get { return _done && _bytes != null ? _bytes : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, WP8Player }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum ThreadPriority { Low, BelowNormal, Normal, High }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
}
