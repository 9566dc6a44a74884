// Stand-in for the Unity engine, which can't be had here: time, keys, random numbers, quitting,
// saved preferences, and the frame that runs the scripts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;

        /// <summary>
        /// This frame's length in seconds, scaled by timeScale, so 0 while paused.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { A, D, S, W, LeftArrow, RightArrow, UpArrow, DownArrow, Space, Escape }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>
        /// True only in the frame in which the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>
        /// The keyboard, for the start: these keys are held from the next frame on, and those that
        /// were not held before go down in it.
        /// </summary>
        public static void SetKeys(IEnumerable<KeyCode> keys)
        {
            HashSet<KeyCode> now = new HashSet<KeyCode>(keys);
            down = new HashSet<KeyCode>(now.Except(held));
            held = now;
        }

        internal static void EndFrame()
        {
            down.Clear();
        }
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        /// <summary>
        /// The upper bound is excluded.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive) => source.Next(minInclusive, maxExclusive);
    }

    public static class Application
    {
        /// <summary>
        /// Set by Quit; the start ends on it.
        /// </summary>
        public static bool quitRequested;

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    /// <summary>
    /// Kept in memory; the start loads them from a text file and saves them back, so that they last
    /// from one play to the next.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;

        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out object value) && value is string text ? text : defaultValue;

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        /// <summary>
        /// One line a key: its kind (int or string), its name and its value, split by tabs.
        /// </summary>
        public static void Save(string path)
        {
            File.WriteAllLines(path, values.Select(p => $"{(p.Value is int ? "int" : "string")}\t{p.Key}\t{p.Value}"));
        }

        public static void Load(string path)
        {
            values.Clear();
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string[] parts in File.ReadLines(path).Select(line => line.Split('\t', 3)).Where(parts => parts.Length == 3))
            {
                values[parts[1]] = parts[0] == "int" ? int.Parse(parts[2]) : parts[2];
            }
        }
    }

    /// <summary>
    /// The player loop, driven by the start: each call of Frame is one frame.
    /// </summary>
    public static class Engine
    {
        static double clock;
        static readonly List<(double due, Action act)> timers = new List<(double, Action)>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Start on scripts not yet started, physics, Update, due Invokes and timed Destroys, then a
        /// scene change if one was asked.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            StartScripts();
            Physics();
            foreach (MonoBehaviour script in Active<MonoBehaviour>())
            {
                if (script.started && script.gameObject.activeInHierarchy)
                {
                    Call(script, "Update");
                }
            }
            clock += Time.deltaTime;
            foreach (var timer in timers.Where(t => t.due <= clock).OrderBy(t => t.due).ToList())
            {
                timers.Remove(timer);
                timer.act();
            }
            Input.EndFrame();
            SceneManager.LoadPending();
        }

        internal static void StartScripts()
        {
            foreach (MonoBehaviour script in Active<MonoBehaviour>().Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
        }

        /// <summary>
        /// When the boxes of two colliders on different root objects begin to overlap, and one of
        /// the roots has a body, each side's scripts hear of it.
        /// </summary>
        static void Physics()
        {
            foreach (Rigidbody2D body in Active<Rigidbody2D>())
            {
                body.transform.position += new Vector3(body.velocity.x, body.velocity.y, 0) * Time.deltaTime;
            }
            List<Collider2D> colliders = Active<Collider2D>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    GameObject rootA = a.transform.root, rootB = b.transform.root;
                    if (rootA == rootB || rootA.GetComponent<Rigidbody2D>() == null && rootB.GetComponent<Rigidbody2D>() == null)
                    {
                        continue;
                    }
                    if (!a.Overlaps(b))
                    {
                        touching.Remove((a, b));
                    }
                    else if (touching.Add((a, b)))
                    {
                        if (a.isTrigger || b.isTrigger)
                        {
                            Send(a.gameObject, "OnTriggerEnter2D", b);
                            Send(b.gameObject, "OnTriggerEnter2D", a);
                        }
                        else
                        {
                            Send(a.gameObject, "OnCollisionEnter2D", new Collision2D());
                            Send(b.gameObject, "OnCollisionEnter2D", new Collision2D());
                        }
                    }
                }
            }
        }

        static List<T> Active<T>() => SceneManager.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        static void Send(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour script in target.components.OfType<MonoBehaviour>().ToList())
            {
                Call(script, message, argument);
            }
        }

        /// <summary>
        /// Calls a script's method by name, private or public, as Unity does; a script without it is
        /// skipped.
        /// </summary>
        internal static void Call(MonoBehaviour script, string method, params object[] arguments)
        {
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        internal static void Later(double seconds, Action act)
        {
            timers.Add((clock + seconds, act));
        }

        internal static void Clear()
        {
            timers.Clear();
            touching.Clear();
        }
    }
}
