// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and event system
// (UnityEngine.EventSystems): components keep state and raise their listeners, nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    // Listeners are kept as one delegate: Instantiate's copy leaves delegates null, so a clone
    // starts without the original's runtime listeners, as in Unity.
    public class UnityEvent
    {
        UnityAction _calls;

        public void AddListener(UnityAction call)
        {
            _calls += call;
        }

        public void RemoveListener(UnityAction call)
        {
            _calls = (UnityAction)Delegate.RemoveAll(_calls, call);
        }

        // Each listener runs in turn; one that throws is logged and the others still run.
        public void Invoke()
        {
            if (_calls == null)
            {
                return;
            }
            foreach (UnityAction listener in _calls.GetInvocationList())
            {
                try
                {
                    listener();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    public abstract class UnityEvent<T0>
    {
        UnityAction<T0> _calls;

        public void AddListener(UnityAction<T0> call)
        {
            _calls += call;
        }

        public void Invoke(T0 arg0)
        {
            if (_calls == null)
            {
                return;
            }
            foreach (UnityAction<T0> listener in _calls.GetInvocationList())
            {
                try
                {
                    listener(arg0);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public int pixelDragThreshold { get; set; } = 10;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
    }

    public class Selectable : Behaviour
    {
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool _isOn;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value)
                {
                    return;
                }
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class DropdownEvent : UnityEvent<int>
        {
        }

        public class OptionData
        {
            public string text { get; set; }

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        int _value;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        // A value beyond the options is clamped into them, as in Unity (no options: taken as is).
        public int value
        {
            get { return _value; }
            // While playing, Unity's Dropdown ignores a set when there are no options, and it
            // compares before clamping, so an out-of-range value can raise its event with the
            // value unchanged. This stub stores any value when there are no options, and raises
            // the event only when the clamped value differs.
            set
            {
                if (options.Count > 0)
                {
                    value = Math.Clamp(value, 0, options.Count - 1);
                }
                if (_value == value)
                {
                    return;
                }
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }
}
