// Stand-in for the Unity engine's Time, Input, KeyCode, Screen, SleepTimeout and Application.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine._deltaTime;
        public static float unscaledDeltaTime => Engine._unscaledDeltaTime;
        public static float time => (float)Engine._time;
        public static float unscaledTime => (float)Engine._unscaledTime;
        public static float realtimeSinceStartup => (float)Engine._unscaledTime;
        public static int frameCount => Engine._frameCount;
        public static float timeScale { get => Engine._timeScale; set => Engine._timeScale = value; }
    }

    public static class Input
    {
        public static Vector3 mousePosition => Engine._mousePosition;

        public static bool GetKeyDown(KeyCode key) => Array.IndexOf(Engine._keysDown, key) >= 0;

        public static bool GetKey(KeyCode key) => GetKeyDown(key);

        public static bool GetMouseButtonDown(int button) => button == 0 && Engine._mouseDown;

        public static bool GetMouseButton(int button) => button == 0 && Engine._mouse;

        public static bool GetMouseButtonUp(int button) => button == 0 && Engine._mouseBefore && !Engine._mouse;
    }

    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
        public static float dpi => 320f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Application
    {
        public static bool runInBackground { get; set; }
        public static string productName => "DiscoDave";
        public static bool isPlaying => true;

        public static string persistentDataPath =>
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), productName)).FullName;

        public static void OpenURL(string url) => Console.Out.WriteLine("Application.OpenURL: " + url);
    }
}
