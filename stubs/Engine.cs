// A stand-in for Unity: time, logging, the application, resources and scenes.
using System;
using System.IO;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }

        static float scale = 1f;
        /// <summary>0 stops scaled time; unscaled time goes on.</summary>
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            deltaTime = seconds * scale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = timeSinceLevelLoad = 0f;
            frameCount = 0;
            scale = 1f;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();

        /// <summary>Whether the host registered a scene of that name.</summary>
        public static bool CanStreamedLevelBeLoaded(string levelName) => Host.HasScene(levelName);

        internal static void Reset() => quitting = null;
    }

    public static class Resources
    {
        /// <summary>An asset for a file of that path, with any extension, under the Resources
        /// folder; null when there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(Host.ResourcesFolder, Path.GetDirectoryName(path) ?? "");
            string file = Path.GetFileName(path);
            if (!Directory.Exists(dir) || !Directory.EnumerateFiles(dir, file + ".*").Any()) return null;
            Object asset = typeof(T) == typeof(Sprite)
                ? Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f))
                : (Object)Activator.CreateInstance(typeof(T), true);
            asset.name = file;
            return (T)asset;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of the frame; a scene the host never registered is not
        /// loaded.</summary>
        public static void LoadScene(string sceneName)
        {
            if (Host.HasScene(sceneName)) Host.RequestScene(sceneName);
            else Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings.");
        }

        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
    }
}
