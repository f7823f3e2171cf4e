// Stand-in for the Unity engine's services: input set by the host, Animator bools, sound written
// to standard output, the log on standard error, PlayerPrefs in a file, UI text and Social.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>The host sets this frame's touches and axes; the engine clears them after the frame.</summary>
    public static class Input
    {
        public static Touch[] touches { get; set; } = new Touch[0];
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        /// <summary>No clips are played, so every state lasts 0 s.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
    }

    public struct AnimatorStateInfo
    {
        public float length => 0f;
    }

    public class AudioClip : Object { }

    /// <summary>No audio device: what the player would hear is written to standard output.</summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying => false;
        public void PlayOneShot(AudioClip clip, float volumeScale) =>
            Console.WriteLine($"[sound] {clip?.name} at volume {volumeScale.ToString(CultureInfo.InvariantCulture)}");
    }

    /// <summary>The engine's log, on standard error.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>Kept in memory; Save writes them to PlayerPrefs.txt in the working folder, read at the first use in a run.</summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, float> prefs;

        static Dictionary<string, float> Prefs => prefs ??= !File.Exists(file) ? new Dictionary<string, float>() :
            File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture));

        public static float GetFloat(string key) => Prefs.TryGetValue(key, out float v) ? v : 0f;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static void Save() =>
            File.WriteAllLines(file, Prefs.Select(p => p.Key + "\t" + p.Value.ToString("R", CultureInfo.InvariantCulture)));
        public static void DeleteAll() => Prefs.Clear();
        /// <summary>For a host: forgets what is in memory, as a new run of the game would.</summary>
        public static void Reload() => prefs = null;
    }

    public static class Application
    {
        /// <summary>Set by the host when it starts a scene.</summary>
        public static string loadedLevelName { get; internal set; } = "";
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextArea : Attribute
    {
        public TextArea(int minLines, int maxLines) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) => this.type = type;
    }

    /// <summary>The active platform; until one is activated, a local one whose user is never signed in.</summary>
    public static class Social
    {
        static ISocialPlatform active;
        public static ISocialPlatform Active { get => active ??= new LocalPlatform(); set => active = value; }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);

        class LocalPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser => this;
            public bool authenticated => false;
            public void Authenticate(Action<bool> callback) => callback(false);
            public void ReportScore(long score, string board, Action<bool> callback) => callback(false);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}
