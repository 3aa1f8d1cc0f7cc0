// Stand-in for the Unity engine: input, time, screen, application, logging and random numbers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape,
        LeftShift,
        Alpha1,
        Alpha2,
        Alpha3,
        Alpha4,
        Alpha5,
        Alpha6,
        Mouse0,
        Mouse1,
        Mouse2
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> wentDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return wentDown.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        internal static void Press(KeyCode key, bool down)
        {
            if (down && held.Add(key))
            {
                wentDown.Add(key);
            }
            if (!down)
            {
                held.Remove(key);
            }
        }

        internal static void EndFrame()
        {
            wentDown.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            wentDown.Clear();
            mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        }
    }

    public static class Time
    {
        internal static int frameCount;
        private static readonly Stopwatch clock = Stopwatch.StartNew();

        public static float time
        {
            get { return frameCount / 60f; }
        }

        public static float deltaTime
        {
            get { return 1 / 60f; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)clock.Elapsed.TotalSeconds; }
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 768;
        public static bool fullScreen { get; set; }

        public static Resolution[] resolutions
        {
            get
            {
                return new[]
                {
                    new Resolution { width = 800, height = 600 },
                    new Resolution { width = 1024, height = 768 },
                    new Resolution { width = 1280, height = 720 },
                    new Resolution { width = 1920, height = 1080 }
                };
            }
        }

        /// <summary>
        /// Unlike Unity, which applies the new resolution once the current frame ends, this stub
        /// changes width and height at once.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Application
    {
        internal static bool quit;
        private static string dataPath;

        public static string persistentDataPath
        {
            get
            {
                var path = dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "chip");
                Directory.CreateDirectory(path);
                return path;
            }
            // Unity's persistentDataPath is read-only; this setter exists only in the stub.
            set { dataPath = value; }
        }

        public static void Quit()
        {
            // Unlike Unity, this stub does not stop anything; it only sets a flag.
            quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        // What the engine prints of an exception from a script: one line, and the frame goes on.
        internal static void LogException(Exception exception)
        {
            Console.WriteLine(exception.GetType().Name + ": " + exception.Message);
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public static class Mathf
    {
        public static float Max(float a, float b)
        {
            return Math.Max(a, b);
        }
    }
}
