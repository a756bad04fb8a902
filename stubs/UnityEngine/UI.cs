// Stand-in of the Unity engine: the UI components and their events, the event system, the networking namespace.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class UnityEvent
    {
        readonly List<Action> ecouteurs = new List<Action>();
        public void AddListener(Action call) => ecouteurs.Add(call);
        public void RemoveAllListeners() => ecouteurs.Clear();
        public void Invoke() { foreach (Action a in ecouteurs.ToList()) a(); }
    }

    public class UnityEvent<T>
    {
        readonly List<Action<T>> ecouteurs = new List<Action<T>>();
        public void AddListener(Action<T> call) => ecouteurs.Add(call);
        public void RemoveAllListeners() => ecouteurs.Clear();
        public void Invoke(T arg) { foreach (Action<T> a in ecouteurs.ToList()) a(arg); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        /// <summary>
        /// Alpha is set at once, and duration and ignoreTimeScale are ignored; Unity fades the
        /// alpha over the given duration.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => GetComponent<CanvasRenderer>()?.SetAlpha(alpha);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    // setting text fires nothing
    public class InputField : Selectable
    {
        public string text = "";
        public void Select() { }
    }

    public class Button : Selectable
    {
        [NonSerialized] public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        public ToggleGroup group;
        [NonSerialized] public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool etat;

        // a change fires onValueChanged; turned on, it turns the other toggles of its group off first
        public bool isOn
        {
            get => etat;
            set
            {
                if (etat == value) return;
                etat = value;
                if (value && group != null)
                    foreach (Toggle t in Engine.objets.SelectMany(g => g.composants).OfType<Toggle>().Where(t => t.group == group && t != this).ToList())
                        t.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : Behaviour
    {
    }

    public class Slider : Selectable
    {
        public float value;
    }

    public class Scrollbar : Selectable
    {
        public float size;
    }

    public class GridLayoutGroup : Behaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public bool pointerOverUI;
        public bool IsPointerOverGameObject() => pointerOverUI;
    }
}

namespace UnityEngine.Networking
{
    // the scripts only name this namespace; the requests go through WWW
    internal static class Requetes
    {
    }
}
