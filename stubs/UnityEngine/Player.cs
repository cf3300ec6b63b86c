// A stand-in for the Unity engine: the player that holds the loaded scene and runs its frames as
// the host drives it, with the engine's clock, keys, random numbers, application and saved
// preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly Queue<Action> messages = new Queue<Action>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        public static bool quit { get; internal set; }

        // Empties the scene for a fresh one.
        public static void Load()
        {
            scene.Clear();
            messages.Clear();
            started.Clear();
            quit = false;
            AndroidJavaObject.answer = "1";
        }

        // A GameObject kept outside the scene, as a prefab is: it runs no frames and is not found.
        public static GameObject Asset(string name)
        {
            return new GameObject(name, false);
        }

        // Messages sent since the last frame arrive first; then every component of every active
        // object gets Awake and Start once before its first Update, then Update.
        public static void Frame(float deltaTime, KeyCode key = KeyCode.None)
        {
            Time.deltaTime = deltaTime;
            Input.down = key;
            while (messages.Count > 0) messages.Dequeue()();
            List<MonoBehaviour> live = scene.Where(go => go.activeSelf).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour script in live)
                if (started.Add(script))
                {
                    Call(script, "Awake");
                    Call(script, "Start");
                }
            foreach (MonoBehaviour script in live)
                if (script.gameObject.activeSelf && scene.Contains(script.gameObject)) Call(script, "Update");
            Input.down = KeyCode.None;
        }

        // Calls a component's method by name, private or public, as the engine does.
        internal static void Call(Component part, string method, params object[] args)
        {
            part.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(part, args);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { None, Escape }

    // A key is down for the one frame after it is pressed.
    public static class Input
    {
        internal static KeyCode down;

        public static bool GetKeyDown(KeyCode key)
        {
            return key != KeyCode.None && key == down;
        }
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        // max is exclusive; min when min == max.
        public static int Range(int min, int max)
        {
            return source.Next(min, max);
        }
    }

    public static class Application
    {
        // Set by the host.
        public static string persistentDataPath { get; set; }

        public static void Quit()
        {
            Player.quit = true;
        }
    }

    // Kept as lines KEY=VALUE in a file in Application.persistentDataPath.
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, int> Read()
        {
            if (!File.Exists(FilePath)) return new Dictionary<string, int>();
            return File.ReadAllLines(FilePath).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]));
        }

        public static int GetInt(string key)
        {
            return Read().TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(FilePath, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }
    }
}
