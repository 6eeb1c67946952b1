// Stand-in for the Unity engine (not rebuilt): the UI, events, pointer, scene and audio mixer
// modules, with only the members the game's scripts and the start use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Font font;
        public Color color = Color.white;

        public override string ToString() { return "text \"" + text + "\"" + (font == null ? "" : " in " + font.name); }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override string ToString() { return "image " + (sprite == null ? "none" : sprite.name); }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();

        public override string ToString() { return "button " + (interactable ? "interactable" : "not interactable"); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }

    public interface IDragHandler { void OnDrag(PointerEventData eventData); }

    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>Loads and unloads happen at the end of the current frame, in the order asked.</summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { Engine.QueueLoad(sceneName, mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { return Engine.QueueLoad(sceneName, mode); }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return Engine.QueueUnload(sceneName); }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        /// <summary>
        /// Here any name is stored and answered with true, and the value is printed as a sound
        /// line. Unity's mixer returns false when the name is not an exposed parameter.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            Console.WriteLine("[sound] mixer " + name + " = " + value);
            return true;
        }

    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}
