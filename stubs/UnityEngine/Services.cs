// Stand-in for the Unity engine (not Unity's code): time, input, screen, application, saved
// preferences, scene loading and the error log, as far as the game's scripts and the host use them.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get { return (float)Engine.time; } }
        public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
        public static float fixedDeltaTime { get { return Engine.FrameTime; } }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        // True in the frame in which the host released the key.
        public static bool GetKeyUp(KeyCode key) { return Engine.keysUp.Contains(key); }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static int sleepTimeout;
    }

    public static class QualitySettings { public static int vSyncCount = 1; }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void LogError(object message) { Engine.LogError(message.ToString()); }
    }

    // Kept as "key<TAB>value" lines in a plain file, written on every change.
    public static class PlayerPrefs
    {
        static string file = "playerprefs.txt";
        static Dictionary<string, int> values;

        public static string path { get { return file; } set { file = value; values = null; } }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, int>();
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length == 2 && int.TryParse(parts[1], out int v)) values[parts[0]] = v;
                    }
                return values;
            }
        }

        static void Write()
        {
            var lines = new List<string>();
            foreach (var pair in Values) lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(file, lines);
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { return Values.TryGetValue(key, out int v) ? v : 0; }
        public static void SetInt(string key, int value) { Values[key] = value; Write(); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Write(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene loads at the end of the frame.
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}
