// Stand-in for the Unity engine (not rebuilt): built-in components as plain state, audio, saved
// preferences, resources and the application services the scripts call. Playing a clip, setting a
// mixer value and opening an address each print a line, so a run shows what was heard and opened.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public int cullingMask = 1;
        public float orthographicSize = 5f;

        public override string ToString() { return "camera size " + orthographicSize.ToString("F2", CultureInfo.InvariantCulture) + ", clear " + clearFlags; }
    }

    /// <summary>Body state only: forces change the velocity as for a unit mass over one fixed step.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public float rotation;

        public void AddForce(Vector2 force)
        {
            // The velocity changes at once, as for a mass of 1, whereas Unity applies the force
            // during the next physics step, scaled by the body's mass.
            if (bodyType == RigidbodyType2D.Dynamic) velocity += force * Time.fixedDeltaTime;
        }

        /// <summary>
        /// The position is ignored, so no spin results, whereas in Unity a force applied away from
        /// the centre of mass also adds torque.
        /// </summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position) { AddForce(force); }

        public void MovePosition(Vector2 position)
        {
            // The transform moves at once, whereas Unity moves the body during the next physics
            // update.
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }

        public override string ToString() { return "body " + bodyType + ", velocity " + velocity; }
    }

    public class Collider2D : Behaviour
    {
        internal readonly HashSet<Collider2D> touching = new HashSet<Collider2D>();
        public bool isTrigger;

        /// <summary>True between a contact's start and its end.</summary>
        public bool IsTouching(Collider2D collider) { return touching.Contains(collider); }

        public override string ToString() { return GetType().Name + (isTrigger ? " (trigger)" : string.Empty); }
    }

    public class CircleCollider2D : Collider2D { }

    public class BoxCollider2D : Collider2D { }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public Collision2D(Collider2D collider, Vector2 point)
        {
            this.collider = collider;
            contacts = new[] { new ContactPoint2D { point = point } };
        }

        /// <summary>The other object's collider.</summary>
        public Collider2D collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public ContactPoint2D[] contacts { get; private set; }
    }

    /// <summary>Remembers its integer parameters and the state last played.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        string playing = string.Empty;

        public void SetInteger(string name, int value) { integers[name] = value; }

        public int GetInteger(string name)
        {
            int value;
            return integers.TryGetValue(name, out value) ? value : 0;
        }

        /// <summary>
        /// Only the name is recorded, so no state is entered and no StateMachineBehaviour callbacks
        /// run, as they would in Unity.
        /// </summary>
        public void Play(string stateName) { playing = stateName; }

        public override string ToString()
        {
            return "animator " + string.Join(", ", integers.Select(p => p.Key + "=" + p.Value)) + (playing == string.Empty ? "" : ", played " + playing);
        }
    }

    public struct AnimatorStateInfo { }

    public class ScriptableObject : Object { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Sprite : Object { }

    public class Font : Object
    {
        public Font(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override string ToString() { return "sprite " + (sprite == null ? "none" : sprite.name) + ", alpha " + color.a.ToString("F2", CultureInfo.InvariantCulture); }
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;

        public override string ToString() { return "text \"" + text + "\""; }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;

        public override string ToString() { return "alpha " + alpha.ToString("F2", CultureInfo.InvariantCulture); }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying = true;
        public float time;

        public void Stop() { isPlaying = false; }
        public void Clear() { time = 0; }

        /// <summary>Moves the system on by t seconds, or from its beginning when restart is set.</summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            // withChildren is ignored here, whereas Unity also advances child particle systems
            // when it is set.
            time = restart ? t : time + t;
        }

        public override string ToString() { return "particles " + (isPlaying ? "playing" : "stopped") + " at " + time.ToString("F2", CultureInfo.InvariantCulture) + " s"; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A blank clip of lengthSamples at frequency samples a second.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays in real time: isPlaying until stopped or, when not looping, until the clip's length has run.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public AudioMixerGroup outputAudioMixerGroup;
        bool playing;
        bool paused;
        double played;
        double since;

        public bool isPlaying
        {
            get { return playing && !paused && (loop || clip == null || played + Time.realTime - since < clip.length); }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            played = 0;
            since = Time.realTime;
            Console.WriteLine("[sound] play " + (clip == null ? "nothing" : clip.name) + (loop ? " (loop)" : "") +
                (outputAudioMixerGroup == null ? "" : " on " + outputAudioMixerGroup.name) + ", volume " + volume.ToString("F1", CultureInfo.InvariantCulture));
        }

        public void Stop() { playing = false; paused = false; }

        public void Pause()
        {
            if (!playing || paused) return;
            played += Time.realTime - since;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused) return;
            since = Time.realTime;
            paused = false;
        }

        public override string ToString() { return "audio " + (clip == null ? "none" : clip.name) + (isPlaying ? " playing" : paused ? " paused" : " stopped"); }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>Kept in PlayerPrefs.json in the working folder, written at the end of each frame.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static bool dirty;
        static readonly string file = Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(file))
                    foreach (var p in JsonDocument.Parse(File.ReadAllText(file)).RootElement.EnumerateObject())
                        values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? (object)p.Value.GetString() : p.Value.GetInt32();
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = value; dirty = true; }
        public static void SetString(string key, string value) { Values[key] = value; dirty = true; }
        public static void DeleteAll() { Values.Clear(); dirty = true; }

        public static void Save()
        {
            if (!dirty) return;
            File.WriteAllText(file, JsonSerializer.Serialize(Values));
            dirty = false;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> builtin = new Dictionary<string, Object>();

        /// <summary>Reads Resources/&lt;path&gt;.json beside the built program.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            // Only a TextAsset read from a .json file can load, and any other type or a missing
            // file gives null, whereas Unity loads any asset type and text from several
            // extensions.
            if (typeof(T) != typeof(TextAsset) || !File.Exists(file)) return null;
            return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = path };
        }

        public static Object GetBuiltinResource(Type type, string path)
        {
            Object found;
            // A Font named by the path is made on the first request and reused, whatever type is
            // asked for, whereas Unity returns the built-in asset of the requested type.
            if (!builtin.TryGetValue(path, out found)) builtin[path] = found = new Font(path);
            return found;
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    public static class Application
    {
        static readonly Dictionary<string, SystemLanguage> languages = new Dictionary<string, SystemLanguage>
        {
            { "en", SystemLanguage.English }, { "fr", SystemLanguage.French }, { "it", SystemLanguage.Italian },
            { "de", SystemLanguage.German }, { "es", SystemLanguage.Spanish }, { "ru", SystemLanguage.Russian },
            { "uk", SystemLanguage.Ukrainian }, { "be", SystemLanguage.Belarusian }, { "vi", SystemLanguage.Vietnamese },
            { "tr", SystemLanguage.Turkish }, { "pt", SystemLanguage.Portuguese }, { "zh", SystemLanguage.ChineseSimplified },
            { "ja", SystemLanguage.Japanese }, { "ko", SystemLanguage.Korean }, { "pl", SystemLanguage.Polish }
        };

        /// <summary>Follows the machine's culture (LANG).</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                // Only fifteen two-letter codes are known and every other culture gives Unknown,
                // and any Chinese culture reads as ChineseSimplified, whereas Unity can also
                // report ChineseTraditional.
                return languages.TryGetValue(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName, out language) ? language : SystemLanguage.Unknown;
            }
        }

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
                return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        public static void OpenURL(string url) { Console.WriteLine("[app] open " + url); }
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Engine.heldKeys.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("exception: " + exception); }
    }
}
