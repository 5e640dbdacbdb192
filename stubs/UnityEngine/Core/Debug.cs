// Stand-in for the Unity engine's Debug log and Random (seeded System.Random).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);

        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);

        public static void LogException(Exception exception)
        {
            var at = exception.StackTrace?.Split('\n')[0].Trim();
            Console.Out.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message + (at == null ? "" : " " + at));
        }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0 in this stub, so every run gives the same sequence, unlike Unity, which
        /// seeds its generator differently at each start.
        /// </summary>
        static System.Random _random = new System.Random(0);

        public static void InitState(int seed) => _random = new System.Random(seed);

        public static float value => _random.Next(0x1000001) / (float)0x1000000;

        public static int Range(int min, int max) => max <= min ? min : _random.Next(min, max);

        public static float Range(float min, float max) => min + (max - min) * value;
    }
}
