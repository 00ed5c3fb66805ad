// Stand-in for the engine's animation, audio, art and layout components: they keep their state and
// play nothing. AudioClip and Sprite are blank named placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1;
        // The triggers set and not reset, the last one set at the end.
        public List<string> triggers = new List<string>();

        public void SetTrigger(string name)
        {
            triggers.Remove(name);
            triggers.Add(name);
        }

        public void ResetTrigger(string name) { triggers.Remove(name); }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    public class RectTransform : Component
    {
        public Vector2 anchoredPosition;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
