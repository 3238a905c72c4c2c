// Stand-in for Unity's events, uGUI (UnityEngine.UI, UnityEngine.EventSystems), the audio mixer and the
// render pipeline's Volume, not the real modules: only the members the game's scripts, scenes and player call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // A call set in a scene (Unity's persistent call): a target, a method name and, for a fixed argument, its value.
    // Unlike runtime listeners, RemoveAllListeners leaves it, and Instantiate points it at the copy.
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
        public bool fixedArgument;

        internal void Invoke(object eventArgument)
        {
            MethodInfo method = target.GetType().GetMethod(methodName);
            object[] args = method.GetParameters().Length == 0 ? null : new[] { fixedArgument ? argument : eventArgument };
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Engine.errors.Add(e.InnerException);
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string methodName)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        public void AddPersistentListener(Object target, string methodName, object argument)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, fixedArgument = true });
        }

        internal UnityEventBase CopyPersistent(Dictionary<Object, Object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (PersistentCall call in persistentCalls)
                copy.persistentCalls.Add(new PersistentCall { target = map.TryGetValue(call.target, out Object t) ? t : call.target, methodName = call.methodName, argument = call.argument, fixedArgument = call.fixedArgument });
            return copy;
        }

        protected void InvokePersistent(object argument)
        {
            foreach (PersistentCall call in persistentCalls.ToList())
                call.Invoke(argument);
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (UnityAction listener in listeners.ToList())
                listener();
        }
    }

    /// <summary>
    /// This stub runs only persistent calls and has no runtime AddListener, unlike Unity's
    /// UnityEvent&lt;T0&gt;, which accepts and removes runtime listeners.
    /// </summary>
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) { InvokePersistent(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Image : Graphic
    {
        public bool raycastTarget = true;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on = true;

        public bool isOn
        {
            get { return on; }
            set
            {
                if (value == on)
                    return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float current = 1;

        /// <summary>
        /// The stub clamps to a fixed range of 0 to 1, unlike Unity's Slider, which clamps to its
        /// minValue and maxValue.
        /// </summary>
        public float value
        {
            get { return current; }
            set
            {
                value = Math.Clamp(value, 0, 1);
                if (value == current)
                    return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class VerticalLayoutGroup : Behaviour
    {
        public float spacing;
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.Events;

    // Pointer enter and exit, dispatched by the player's hover and leave while the trigger is enabled.
    public class EventTrigger : Behaviour
    {
        /// <summary>
        /// The stub uses two plain events, whereas Unity's EventTrigger holds a triggers list of
        /// entries keyed by event type.
        /// </summary>
        public UnityEvent pointerEnter = new UnityEvent();
        public UnityEvent pointerExit = new UnityEvent();
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        /// <summary>
        /// The stub stores any name and returns true, unlike Unity, which returns false for a
        /// parameter the mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        /// <summary>
        /// The stub returns false for a parameter never set, whereas Unity reads the mixer's
        /// current value for any exposed parameter.
        /// </summary>
        public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>
    /// The stub's body is empty, unlike the render pipeline's Volume, which holds a profile, a
    /// weight and a priority.
    /// </summary>
    public class Volume : Behaviour
    {
    }
}
