// Stand-in for the Unity engine's Time, Input, KeyCode, Screen, SleepTimeout and Application.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Forwards time and input reads to engine state and gives fixed screen values.
    /// </summary>
    public static class Time
    {
        public static float deltaTime => Engine._deltaTime;
        public static float unscaledDeltaTime => Engine._unscaledDeltaTime;
        public static float time => (float)Engine._time;
        public static float unscaledTime => (float)Engine._unscaledTime;
        public static float timeScale { get => Engine._timeScale; set => Engine._timeScale = value; }
    }

    public static class Input
    {
        public static Vector3 mousePosition => Engine._mousePosition;

        public static bool GetKeyDown(KeyCode key) => Array.IndexOf(Engine._keysDown, key) >= 0;

        public static bool GetMouseButtonDown(int button) => button == 0 && Engine._mouseDown;

        public static bool GetMouseButton(int button) => button == 0 && Engine._mouse;
    }

    public enum KeyCode
    {
        Escape = 27,
        S = 115,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 and 320 dpi, where Unity reports the real display.
        /// </summary>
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

        public static void OpenURL(string url) => Console.Out.WriteLine("Application.OpenURL: " + url);
    }
}
