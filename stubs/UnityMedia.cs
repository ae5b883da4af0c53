// Stand-in for the Unity engine's art, sound and UI (Sprite, Texture2D, SpriteRenderer, AudioClip,
// AudioSource, UnityEngine.UI Text and Button, UnityEngine.Events): blank placeholders that still do
// their part. Nothing is drawn; an AudioSource writes its clip's name to the console, which stands
// for the speaker.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        public void Play() { Console.WriteLine("[sound] " + clip.name + (loop ? " (loop)" : "")); }
        public void PlayOneShot(AudioClip clip) { Console.WriteLine("[sound] " + clip.name); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { listeners.ForEach(l => l()); }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Empty: only here so that the scripts' `using UnityEngine.SceneManagement;` resolves.</summary>
    internal static class Placeholder { }
}
