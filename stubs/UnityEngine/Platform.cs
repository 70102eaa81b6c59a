// Plain stand-in for the Unity engine: time, input, randomness, screen, saved settings, scenes and the console,
// only the members that src/ and the host example call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime;
        public static float timeScale = 1f;
    }

    public enum KeyCode { Escape, W, A, S, D, UpArrow, DownArrow, LeftArrow, RightArrow }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();

        /// <summary>Host: keeps a key down; it counts as pressed in the next frame.</summary>
        public static void Hold(KeyCode key)
        {
            if (held.Add(key)) pressed.Add(key);
        }

        public static void Release(KeyCode key) => held.Remove(key);

        /// <summary>Host: down for the next frame only.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        public static float GetAxisRaw(string axisName) => axisName == "Horizontal"
            ? Down(KeyCode.D, KeyCode.RightArrow) - Down(KeyCode.A, KeyCode.LeftArrow)
            : Down(KeyCode.W, KeyCode.UpArrow) - Down(KeyCode.S, KeyCode.DownArrow);

        static float Down(KeyCode a, KeyCode b) => new[] { a, b }.Any(k => held.Contains(k) || pressed.Contains(k)) ? 1f : 0f;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public struct Resolution
    {
        public int width, height;
        public override string ToString() => width + " x " + height;
    }

    public static class Screen
    {
        public static Resolution[] resolutions = new Resolution[0];
        public static Resolution currentResolution;
        public static bool fullScreen;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            currentResolution = new Resolution { width = width, height = height };
            fullScreen = fullscreen;
        }
    }

    /// <summary>Kept in the file that the PLAYERPREFS environment variable names, else playerprefs.txt.</summary>
    public static class PlayerPrefs
    {
        static readonly string file = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
        static readonly Dictionary<string, int> values = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void Save() => File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
    }

    public static class Application
    {
        public static void Quit()
        {
            PlayerPrefs.Save();
            Host.quit = true;
        }
    }

    /// <summary>Prints to the console; a line that repeats the one before is collapsed.</summary>
    public static class Debug
    {
        static string last;

        public static void Log(object message)
        {
            if (message.ToString() != last) Console.WriteLine(last = message.ToString());
        }

        public static void LogError(object message) => Log("Error: " + message);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame; an unknown name is an error and changes nothing.</summary>
        public static void LoadScene(string sceneName)
        {
            if (Host.scenes.ContainsKey(sceneName)) Host.pendingScene = sceneName;
            else Debug.LogError("Scene '" + sceneName + "' is not registered");
        }
    }
}
