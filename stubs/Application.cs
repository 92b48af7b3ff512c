// Stand-in for the Unity engine's Application (level loading through Engine's registered scenes), Time
// (advanced by Engine's frames, not the wall clock), Screen and Debug (prints to standard output).
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName = "";
        public static int loadedLevel = -1;
        public static int targetFrameRate = -1;
        public static bool isPlaying => true;

        // The level loads at the end of the current frame (at once when no frame is running).
        public static void LoadLevel(string name) => Engine.RequestLoad(name, null);
        public static void LoadLevel(int index) => Engine.RequestLoad(Engine.SceneName(index), null);
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            Engine.RequestLoad(name, op);
            return op;
        }
        /// <summary>
        /// OpenURL and Quit only print a line in this stub; Unity opens the address in the browser
        /// and closes the player.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static void Quit() => Debug.Log("Application.Quit");
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }

        internal static void Advance(float frameTime)
        {
            frameCount++;
            unscaledDeltaTime = frameTime;
            // Here deltaTime is FrameTime times timeScale with no cap, while Unity holds a frame's
            // deltaTime to Time.maximumDeltaTime.
            deltaTime = frameTime * timeScale;
            unscaledTime += frameTime;
            time += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
            frameCount = 0;
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
