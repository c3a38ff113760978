// Stand-in for Unity's UI and events, not the engine itself: texts, images, buttons and toggles
// hold their values; a click or a toggle is a call that the host makes.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (var call in listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (var call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;

        /// <summary>Sets the renderer's alpha; the fade itself is the renderer's, which is not here.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => GetComponent<CanvasRenderer>().SetAlpha(alpha);
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();

        /// <summary>A copy's clicks are its own.</summary>
        internal override Component CopyTo(GameObject owner)
        {
            var copy = (Button)base.CopyTo(owner);
            copy.onClick = new UnityEvent();
            return copy;
        }
    }

    public class Toggle : Behaviour
    {
        private bool on = true;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>A change of value invokes onValueChanged.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                if (on != value)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
