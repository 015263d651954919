// Stand-in for the Unity engine: the UI values the game's scripts read and set (text, image fill,
// buttons) and the event type behind a button's click. The host prints and clicks them.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : Behaviour
    {
        float fill = 1f;

        public float fillAmount { get => fill; set => fill = Mathf.Clamp(value, 0f, 1f); }
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent : Events.UnityEvent { }
    }
}
