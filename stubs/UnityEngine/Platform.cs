// Stand-in for Unity's platform statics (Debug, Time, Screen, Application, QualitySettings, SystemInfo, Input, Cursor).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Log and LogWarning are shown when UNITY_LOG is set; errors always go to standard error.
    public static class Debug
    {
        static readonly bool verbose = Environment.GetEnvironmentVariable("UNITY_LOG") != null;
        public static void Log(object m) { if (verbose) Console.Error.WriteLine(m); }
        public static void Log(object m, Object context) => Log(m);
        public static void LogWarning(object m) { if (verbose) Console.Error.WriteLine("warning: " + m); }
        public static void LogWarning(object m, Object context) => LogWarning(m);
        public static void LogError(object m) => Console.Error.WriteLine("error: " + m);
        public static void LogError(object m, Object context) => LogError(m);
        public static void LogException(Exception e) => Console.Error.WriteLine("exception: " + e);
        public static void Break() { }
    }

    public static class Time
    {
        public static float deltaTime = 1f / 30;
        public static float fixedDeltaTime = 0.02f;
        public static float time;
        public static float timeScale = 1f;
        public static int frameCount;
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static bool fullScreen = true;
        public static FullScreenMode fullScreenMode = FullScreenMode.FullScreenWindow;
        public static Resolution[] resolutions => new[] { new Resolution { width = 1280, height = 720, refreshRate = 60 }, new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class QualitySettings
    {
        static int level = 2;
        public static int vSyncCount = 1;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int l) => level = l;
        public static void SetQualityLevel(int l, bool applyExpensiveChanges) => level = l;
    }

    public static class SystemInfo
    {
        public static int processorCount => Environment.ProcessorCount;
        public static string processorType => "";
        public static int processorFrequency => 0;
        public static string graphicsDeviceName => "";
        public static string operatingSystem => Environment.OSVersion.ToString();
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string version = "1.0";
        public static int targetFrameRate = -1;
        public static bool isPlaying = true;
        public static NetworkReachability internetReachability => NetworkReachability.NotReachable;
        public static bool QuitRequested;
        public static void Quit() => QuitRequested = true;
        public static string persistentDataPath => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".unity");
        public static string dataPath => AppDomain.CurrentDomain.BaseDirectory;
        public static string streamingAssetsPath => System.IO.Path.Combine(dataPath, "StreamingAssets");
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    // No keyboard or mouse: the player's typed commands stand for the user's input.
    public static class Input
    {
        public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static bool anyKeyDown => KeysDown.Count > 0;
        public static bool GetKey(KeyCode k) => KeysDown.Contains(k);
        public static bool GetKeyDown(KeyCode k) => KeysDown.Contains(k);
        public static bool GetKeyUp(KeyCode k) => false;
        public static bool GetMouseButtonDown(int b) => false;
        public static bool GetButtonDown(string name) => false;
        public static float GetAxis(string name) => 0f;
    }

    public enum CursorMode { Auto, ForceSoftware }

    // The callers name these through "using UnityEngine;" alone: no headset here.
    public enum TrackingSpaceType { Stationary, RoomScale }
    public static class XRSettings { public static bool enabled { get; set; } }
    public static class XRDevice { public static bool SetTrackingSpaceType(TrackingSpaceType t) => false; }

    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { }
    }
}
