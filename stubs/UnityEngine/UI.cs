// Stand-in for the engine's UI components (UnityEngine.UI) and button events: they keep their state
// and draw nothing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public class ButtonClickedEvent : UnityEvent { }
    }

    // The value stays within minValue..maxValue, as on the engine.
    public class Slider : Behaviour
    {
        public float minValue = 0, maxValue = 1;
        float current;
        public float value { get { return current; } set { current = Math.Clamp(value, minValue, maxValue); } }
    }
}
