// Stand-in for Unity's platform statics (Debug, Time, Screen, Application, QualitySettings, SystemInfo, Input, Cursor, XR).
using System;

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
        public static void Break() { }
    }

    // Time moves by a fixed step a frame.
    public static class Time
    {
        public static float deltaTime = 1f / 30;
        public static float fixedDeltaTime = 0.02f;
        public static float time;
        internal static int frameCount;
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public struct Resolution { public int width, height; }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static bool fullScreen = true;
        public static FullScreenMode fullScreenMode = FullScreenMode.FullScreenWindow;
        public static Resolution[] resolutions => new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class QualitySettings
    {
        static int level = 2;
        public static int vSyncCount = 1;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int l) => level = l;
    }

    public static class SystemInfo
    {
        public static int processorCount => Environment.ProcessorCount;
        public static string processorType => "";
        public static int processorFrequency => 0;
        public static string graphicsDeviceName => "";
    }

    public enum NetworkReachability { NotReachable }

    public static class Application
    {
        public static string version = "1.0";
        public static int targetFrameRate = -1;
        public static NetworkReachability internetReachability => NetworkReachability.NotReachable;
        public static bool QuitRequested { get; private set; }
        public static void Quit() => QuitRequested = true;
    }

    public enum KeyCode
    {
        Space = 32, Alpha1 = 49, Alpha2 = 50, Alpha4 = 52, A = 97, B, C, D, E, F, G, H, I, J, K, L, P = 112,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Mouse0 = 323, Mouse1, Mouse3 = 326, Mouse4
    }

    // No keyboard or mouse: no key is down; the player moves the pointer to what it clicks and presses the button it names
    // (buttonDown: "Submit" while it ends a typed text as the Enter key does).
    public static class Input
    {
        public static Vector3 mousePosition;
        public static string buttonDown;
        public static bool anyKeyDown => false;
        public static bool GetKey(KeyCode k) => false;
        public static bool GetButtonDown(string name) => name == buttonDown;
        public static float GetAxis(string name) => 0f;
    }

    public enum CursorMode { Auto }
    public static class Cursor { public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { } }

    // The callers name these through "using UnityEngine;" alone: no headset here.
    public enum TrackingSpaceType { RoomScale }
    public static class XRSettings { public static bool enabled { get; set; } }
    public static class XRDevice { public static bool SetTrackingSpaceType(TrackingSpaceType t) => false; }
}
