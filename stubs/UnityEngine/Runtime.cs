// Stand-in for Unity's Time, Random, Debug (to standard error), Application and Screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledTimeD;
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }
        public static float unscaledDeltaTime => EngineLoop.FrameTime;
        public static float deltaTime => EngineLoop.FrameTime * timeScale;
        public static float fixedDeltaTime { get => EngineLoop.FrameTime; set { } }
        public static float time => (float)timeD;
        public static float unscaledTime => (float)unscaledTimeD;
        public static float realtimeSinceStartup => (float)unscaledTimeD;
        public static float timeSinceLevelLoad => (float)(timeD - SceneManagement.SceneManager.loadedAt);

        internal static void Reset() { timeD = unscaledTimeD = 0; frameCount = 0; timeScale = 1f; }
        internal static void Advance() { frameCount++; timeD += deltaTime; unscaledTimeD += unscaledDeltaTime; }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static float value => (float)rng.NextDouble();
    }

    public static class Debug
    {
        static void Write(string level, object message) => Console.Error.WriteLine(level + (message ?? "Null"));
        public static void Log(object message) => Write("", message);
        public static void Log(object message, Object context) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => Write("Error: ", message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Write("Exception: ", exception);
        public static void LogException(Exception exception, Object context) => LogException(exception);
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }

    public static class Application
    {
        public static bool isPlaying { get; internal set; }
        public static bool isEditor => false;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath => EngineLoop.DataFolder;
        public static string temporaryCachePath => EngineLoop.DataFolder;
        public static string streamingAssetsPath => EngineLoop.ResourcesRoot;
        public static string version => "1.0";
        public static int targetFrameRate = -1;
        public static bool runInBackground;
        // Set by Quit(); the host decides what to do with it.
        public static bool quitRequested { get; private set; }
        // URLs passed to OpenURL, in order.
        public static readonly List<string> openedURLs = new List<string>();

        public static void Quit() => quitRequested = true;
        public static void OpenURL(string url) => openedURLs.Add(url);
        internal static void Reset() { isPlaying = true; quitRequested = false; openedURLs.Clear(); }
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
    }
}
