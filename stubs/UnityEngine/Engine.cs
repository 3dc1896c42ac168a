// Stand-in for the Unity engine (Unity can't run here): camera, screen, renderers, particles, audio, input, time,
// PlayerPrefs, Resources and the coroutine waits. Nothing is drawn or heard: the host only keeps what shows and plays.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public float orthographicSize = 5;

        /// <summary>
        /// Unlike Unity, which takes the first enabled camera tagged MainCamera, this does not
        /// check that the camera is enabled.
        /// </summary>
        public static Camera main { get { return GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>(); } }

        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z)); }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float height = orthographicSize, width = height * Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (2 * v.x - 1) * width, c.y + (2 * v.y - 1) * height, c.z + v.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920, where Unity reports the real window or display.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public int positionCount;

        /// <summary>
        /// The positions are ignored here; Unity keeps them for drawing.
        /// </summary>
        public void SetPositions(Vector3[] positions) { }
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public enum ParticleSystemGradientMode { Color, RandomColor }

    // While emitting it gains a particle a frame, up to 10, each living a second; a particle that ends its second has
    // landed, and the scripts beside the system hear of it.
    public class ParticleSystem : Component
    {
        List<float> births = new List<float>();
        MinMaxGradient startColor;

        public bool isPlaying { get; private set; }
        public int particleCount { get { return births.Count; } }
        public MainModule main { get { return new MainModule { system = this }; } }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            isPlaying = false;
            if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
                births.Clear();
        }

        internal override void Cloned() { births = new List<float>(); }

        internal void Tick()
        {
            foreach (float birth in births.ToArray())
            {
                if (Time.time - birth < 1)
                    continue;
                births.Remove(birth);
                foreach (MonoBehaviour m in GetComponents<MonoBehaviour>())
                    if (m.live)
                        m.Send("OnParticleCollision", gameObject);
            }
            if (isPlaying && births.Count < 10)
                births.Add(Time.time);
        }

        public struct MainModule
        {
            internal ParticleSystem system;

            public MinMaxGradient startColor
            {
                get { return system.startColor; }
                set { system.startColor = value; }
            }
        }

        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode;
            public Gradient gradient;
            public Color color;

            public MinMaxGradient(Gradient gradient) { mode = ParticleSystemGradientMode.RandomColor; this.gradient = gradient; color = Color.white; }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient { color = color }; }
        }
    }

    public class AudioClip : Object
    {
        public float length = 1;

        public AudioClip(string name) { this.name = name; }
    }

    // Plays from Play until Stop, or until the clip's length has passed unless it loops.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1, volume = 1;
        public bool loop;
        bool playing;
        float started;

        /// <summary>
        /// Pitch is ignored, so the clip lasts its length whatever the pitch; in Unity a higher
        /// pitch plays it faster.
        /// </summary>
        public bool isPlaying { get { return playing && clip && (loop || Time.time - started < clip.length); } }

        public void Play()
        {
            playing = true;
            started = Time.time;
        }

        public void Stop() { playing = false; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Object.Destroy(go, clip.length);
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public TouchPhase phase;
    }

    // Set by the host from the player's finger.
    public static class Input
    {
        internal static bool down, pressed;
        internal static TouchPhase phase;
        public static bool multiTouchEnabled;

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount { get; internal set; }

        /// <summary>
        /// The button number is ignored: every button reads the one finger.
        /// </summary>
        public static bool GetMouseButton(int button) { return down; }
        public static bool GetMouseButtonDown(int button) { return pressed; }
        /// <summary>
        /// The index is ignored and only the phase is filled in.
        /// </summary>
        public static Touch GetTouch(int index) { return new Touch { phase = phase }; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForFixedUpdate { }

    public class WaitForEndOfFrame { }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                // Unlike Unity's fixed per-application folder, this is PERSISTENT_DATA_PATH or
                // SaveData under the working directory, created on each read.
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                return Directory.CreateDirectory(string.IsNullOrEmpty(path) ? "SaveData" : path).FullName;
            }
        }
    }

    // Kept in PlayerPrefs.txt in Application.persistentDataPath, a line a key: type (i, f or s), key and value, tab apart.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null)
                    return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string[] p = line.Split('\t', 3);
                        if (p.Length == 3)
                            prefs[p[1]] = p[0] == "i" ? int.Parse(p[2]) : p[0] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : p[2];
                    }
                return prefs;
            }
        }

        public static int GetInt(string key) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static float GetFloat(string key, float defaultValue) { return Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return Prefs.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetFloat(string key, float value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value; }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var p in Prefs)
                lines.Add((p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
            File.WriteAllLines(file, lines);
        }
    }

    // The prefabs that the host registers under their paths.
    public static class Resources
    {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return assets.TryGetValue(path, out Object o) ? o as T : null; }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output, mixed with the example's own output, not to a log.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
    }
}
