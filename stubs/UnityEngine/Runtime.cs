// Stand-in for Unity's Time, Random, Debug (to standard error), Application and Screen.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;
        public static int frameCount { get; private set; }
        /// <summary>
        /// Fixed at one thirtieth of a second, whatever real time passes between Steps; Unity
        /// measures each frame's duration.
        /// </summary>
        public static float deltaTime => EngineLoop.FrameTime;
        public static float time => (float)timeD;

        internal static void Reset() { timeD = 0; frameCount = 0; }
        internal static void Advance() { frameCount++; timeD += deltaTime; }
    }

    public static class Random
    {
        static System.Random rng;
        // Reseeded at each boot, so a run's visuals repeat as its server's seed does.
        internal static void Reset() { rng = new System.Random(0); }
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
    }

    public static class Debug
    {
        static void Write(string level, object message) => Console.Error.WriteLine(level + (message ?? "Null"));
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogException(Exception exception) => Write("Exception: ", exception);
    }

    public static class Application
    {
        public static bool isPlaying { get; internal set; }
        public static string persistentDataPath => EngineLoop.DataFolder;
        public static string streamingAssetsPath => EngineLoop.ResourcesRoot;

        internal static void Reset() { isPlaying = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values, unlike Unity, which reports the real display size.
        /// </summary>
        public static int width = 1024;
        public static int height = 768;
    }
}
