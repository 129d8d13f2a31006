// Stand-in for the Unity engine's value types, services and plain components (Vector2/3, Color,
// Time, Random, PlayerPrefs, Application, Debug, Camera, WWW, audio, sprites, colliders, Animator):
// only what the game's scripts use, plus the settings the host gives (language, version, prefs file)
// and the platform that the tests set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0, 1);
        public static Color green => new Color(0, 1, 0, 1);
        public static Color blue => new Color(0, 0, 1, 1);
        public static Color white => new Color(1, 1, 1, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
        public static Color cyan => new Color(0, 1, 1, 1);
        public static Color magenta => new Color(1, 0, 1, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public static class Time
    {
        /// <summary>Scaled seconds of the last frame.</summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
        public static float realtimeSinceStartup { get; internal set; }
        internal static double time;
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) { rng = new System.Random(seed); }
        /// <summary>min inclusive, max exclusive.</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>Between the two bounds, in either order.</summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("[log] " + message);
        public static void LogError(object message) => Console.WriteLine("[error] " + message);
    }

    public enum SystemLanguage { Chinese, English, French, German, Japanese, Korean, Spanish, Unknown }
    public enum RuntimePlatform { Android, IPhonePlayer }

    public static class Application
    {
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static string version = "1.0";
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static void OpenURL(string url) => Console.WriteLine("[url] " + url);
    }

    /// <summary>Kept in memory; written to FilePath on Save when the host names one.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> data = new Dictionary<string, object>();
        public static string FilePath;

        public static int GetInt(string key, int defaultValue = 0) => data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => data[key] = value;
        public static void SetFloat(string key, float value) => data[key] = value;
        public static void SetString(string key, string value) => data[key] = value;
        public static void DeleteKey(string key) => data.Remove(key);
        public static void DeleteAll() => data.Clear();

        public static void Save()
        {
            // Without a FilePath nothing outlives the process, unlike Unity, which writes prefs to
            // device storage.
            if (FilePath == null) return;
            File.WriteAllLines(FilePath, data.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + p.Key + "\t" +
                Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }

        /// <summary>Host use: reads the file that Save writes.</summary>
        public static void Load(string path)
        {
            FilePath = path;
            if (!File.Exists(path)) return;
            foreach (var parts in File.ReadAllLines(path).Select(l => l.Split('\t', 3)).Where(p => p.Length == 3))
                data[parts[1]] = parts[0] == "i" ? int.Parse(parts[2], CultureInfo.InvariantCulture)
                    : parts[0] == "f" ? float.Parse(parts[2], CultureInfo.InvariantCulture) : (object)parts[2];
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>A fixed orthographic view of 10 units high, 9:16, centred on the origin.</summary>
        public static Camera main { get; } = new Camera();
        const float halfHeight = 5f, halfWidth = halfHeight * 9f / 16f;
        public Vector3 ViewportToWorldPoint(Vector3 position) =>
            new Vector3(-halfWidth + position.x * 2 * halfWidth, -halfHeight + position.y * 2 * halfHeight, position.z);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class MultilineAttribute : Attribute { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A real HTTP GET; a coroutine that yields it goes on once the reply or the failure is in.</summary>
    public class WWW
    {
        readonly Task task;
        public string text { get; private set; } = "";
        public string error { get; private set; }
        public Texture2D textureNonReadable { get; private set; }
        public bool isDone => task.IsCompleted;
        /// <summary>Requests still out; while any is, frames keep real time, as on a phone.</summary>
        internal static int pending;

        public WWW(string url)
        {
            Interlocked.Increment(ref pending);
            task = Task.Run(async () =>
            {
                try
                {
                    using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                    using var reply = await client.GetAsync(url);
                    byte[] bytes = await reply.Content.ReadAsByteArrayAsync();
                    if (!reply.IsSuccessStatusCode) error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
                    else text = System.Text.Encoding.UTF8.GetString(bytes);
                    textureNonReadable = new Texture2D(url) { bytes = bytes };
                }
                catch (Exception e) { error = e.Message; }
                finally { Interlocked.Decrement(ref pending); }
            });
        }
    }

    public class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }
    public class Font : Object { public Font(string name) { this.name = name; } }
    public class Texture2D : Object
    {
        public byte[] bytes;
        public Texture2D(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>The clips played, for the host and the tests to read.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
        /// <summary>
        /// volumeScale is ignored and nothing is heard; the clip is only recorded, unlike Unity,
        /// which plays it scaled.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add(clip);
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }
}
