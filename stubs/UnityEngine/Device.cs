// Stand-in for the Unity engine's services and the parts that a renderer, a sound card or a phone
// would serve: Time, PlayerPrefs (kept in a file), Input, Debug, Application, Screen, Ping, Social,
// a plain Rigidbody and box Collider, and records of what Animator, AudioSource, AudioMixer,
// MeshRenderer and GUI were asked to do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    /// <summary>
    /// Saved to the file that the start names at every change, one "int|string TAB key TAB value"
    /// line a key.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        internal static void Open(string path)
        {
            file = path;
            values.Clear();
            if (File.Exists(path))
                foreach (string[] p in File.ReadAllLines(path).Select(l => l.Split('\t')))
                    values[p[1]] = p[0] == "int" ? int.Parse(p[2]) : (object)p[2];
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteAll()
        {
            values.Clear();
            Set(null, null);
        }

        static void Set(string key, object value)
        {
            if (key != null)
                values[key] = value;
            File.WriteAllLines(file, values.Select(p => (p.Value is int ? "int" : "string") + "\t" + p.Key + "\t" + p.Value));
        }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 acceleration { get; set; }
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Set by the start: the key is down for the next frame.
        /// </summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
        /// <summary>
        /// Prints the URL to standard output instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Opening " + url);
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    /// <summary>
    /// A real echo request; isDone once an answer came back.
    /// </summary>
    public class Ping
    {
        public string ip;
        Task<PingReply> reply;

        public Ping(string address)
        {
            ip = address;
            try
            {
                reply = new System.Net.NetworkInformation.Ping().SendPingAsync(address, 1000);
            }
            catch (Exception)
            {
            }
        }

        public bool isDone => reply != null && reply.IsCompletedSuccessfully && reply.Result.Status == IPStatus.Success;
    }

    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag, maxAngularVelocity = 7f;
        /// <summary>
        /// Adds force times deltaTime to velocity, as Unity's default force mode would for a mass
        /// of 1; this stub has no mass and does not apply drag here.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Collision
    {
        public Transform transform;
        internal Collision(Collider other) { transform = other.transform; }
    }

    public class Animator : Behaviour
    {
        public string last;
        /// <summary>
        /// Only records the name, which show prints; Unity runs the controller's state machine.
        /// </summary>
        public void SetTrigger(string name) => last = name;
        public void Play(string stateName) => last = stateName;
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume, pitch;
        public bool loop, isPlaying;
        public Audio.AudioMixerGroup outputAudioMixerGroup;

        public void Play()
        {
            isPlaying = true;
            Debug.Log("Playing " + clip?.name);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class GUISkin : Object { }

    public static class GUI
    {
        public static GUISkin skin;
        /// <summary>
        /// Draws nothing, unlike Unity.
        /// </summary>
        public static void Label(Rect position, string text) { }
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public class HideInInspector : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixer : Object
    {
        Dictionary<string, float> values = new Dictionary<string, float>();

        /// <summary>
        /// Accepts any name and returns true; Unity returns false for a parameter the mixer does
        /// not expose.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }

    class LocalUser : ILocalUser
    {
        public bool authenticated => false;
    }
}
