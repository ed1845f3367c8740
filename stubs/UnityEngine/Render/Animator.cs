// Engine stand-in: Animator, its controllers and clips (a small state machine the host describes).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Lacks Unity's AnimatePhysics mode (value 1), so only normal and unscaled time are stepped
    /// here.
    /// </summary>
    public enum AnimatorUpdateMode { Normal = 0, UnscaledTime = 2 }

    public class AnimationClip : Object
    {
        /// <summary>
        /// A settable field here. In Unity, length is a read-only property that comes from the clip
        /// itself.
        /// </summary>
        public float length;
    }

    // The controller the host describes in code: states with a clip length and events, the state that
    // follows a non-looping state, and transitions started by triggers or by bool/int parameters.
    public class AnimatorController : Object
    {
        public class State
        {
            public string name;
            public AnimationClip clip;
            public bool loop;
            public string next;
            public List<StateEvent> events = new List<StateEvent>();
        }

        public class StateEvent
        {
            public float time;
            public string method;
        }

        public class Transition
        {
            public string from;
            public string to;
            public string parameter;
            public bool isTrigger;
            public bool isBool;
            public bool boolValue;
            public int intValue;
        }

        public string defaultState;
        public List<State> states = new List<State>();
        public List<Transition> transitions = new List<Transition>();

        // Adds a state; the first one added is the default unless defaultState is set. A non-looping
        // state goes to `next` when it ends (the default state when next is null).
        public AnimationClip AddState(string name, float length, bool loop = false, string next = null)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = name;
            clip.length = length;
            states.Add(new State { name = name, clip = clip, loop = loop, next = next });
            if (defaultState == null) defaultState = name;
            return clip;
        }

        public void AddEvent(string state, float time, string method)
        {
            State s = GetState(state);
            StateEvent e = new StateEvent { time = time, method = method };
            int i = s.events.Count;
            while (i > 0 && s.events[i - 1].time > e.time) i--;
            s.events.Insert(i, e);
        }

        // Setting the trigger jumps to `to` (from any state, or only from `from`); the trigger is consumed.
        public void AddTrigger(string trigger, string to, string from = null)
        {
            transitions.Add(new Transition { parameter = trigger, to = to, from = from, isTrigger = true });
        }

        // While the bool has this value, goes to `to` (from any other state, or only from `from`).
        public void AddBool(string parameter, bool value, string to, string from = null)
        {
            transitions.Add(new Transition { parameter = parameter, to = to, from = from, isBool = true, boolValue = value });
        }

        // While the int has this value, goes to `to` (from any other state, or only from `from`).
        public void AddInt(string parameter, int value, string to, string from = null)
        {
            transitions.Add(new Transition { parameter = parameter, to = to, from = from, intValue = value });
        }

        public State GetState(string name)
        {
            return FindState(name) ?? throw new ArgumentException("AnimatorController " + this.name + " has no state " + name);
        }

        internal State FindState(string name)
        {
            foreach (State s in states)
                if (s.name == name) return s;
            return null;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Typed as this stub's AnimatorController, whereas Unity's property holds a
        /// RuntimeAnimatorController.
        /// </summary>
        public AnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public AnimatorUpdateMode updateMode;

        [NonSerialized] private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] private Dictionary<string, int> ints = new Dictionary<string, int>();
        [NonSerialized] private HashSet<string> triggers = new HashSet<string>();
        [NonSerialized] private AnimatorController.State state;
        [NonSerialized] private float stateTime;
        [NonSerialized] private int stateSerial;
        [NonSerialized] private bool wasLive;

        private static List<Animator> lastLive = new List<Animator>();

        // Unity drops parameter changes on an inactive Animator and starts over (default state,
        // default parameters) when it is enabled again.
        private bool Wake()
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                wasLive = false;
                return false;
            }
            if (!wasLive)
            {
                wasLive = true;
                bools.Clear();
                ints.Clear();
                triggers.Clear();
                AnimatorController c = runtimeAnimatorController;
                Enter(c == null ? null : c.FindState(c.defaultState), 0f);
            }
            return true;
        }

        public void SetTrigger(string name)
        {
            if (Wake()) triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            if (Wake()) triggers.Remove(name);
        }

        public void SetBool(string name, bool value)
        {
            if (Wake()) bools[name] = value;
        }

        /// <summary>
        /// A name never set gives false silently, while Unity warns when the parameter does not
        /// exist in the controller.
        /// </summary>
        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        public void SetInteger(string name, int value)
        {
            if (Wake()) ints[name] = value;
        }

        public int GetInteger(string name)
        {
            int value;
            ints.TryGetValue(name, out value);
            return value;
        }

        /// <summary>
        /// The layer argument is ignored, and an unknown state name is skipped silently, where
        /// Unity logs a warning.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (!Wake() || runtimeAnimatorController == null) return;
            AnimatorController.State s = runtimeAnimatorController.FindState(stateName);
            if (s != null) Enter(s, normalizedTime * s.clip.length);
        }

        private void Enter(AnimatorController.State s, float time)
        {
            state = s;
            stateTime = time;
            stateSerial++;
        }

        internal static void Internal_StepAll(float dt)
        {
            List<Animator> live = new List<Animator>(Engine.Live<Animator>());
            HashSet<Animator> now = new HashSet<Animator>(live, ReferenceEqualityComparer.Instance);
            foreach (Animator a in lastLive)
                if (!now.Contains(a)) a.wasLive = false;
            lastLive = live;
            foreach (Animator a in live)
            {
                if (!a || !a.Wake()) continue;
                a.Step(a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : dt);
            }
        }

        private void Step(float dt)
        {
            AnimatorController c = runtimeAnimatorController;
            if (c == null) return;
            TakeTransition(c);
            Advance(c, dt * speed);
        }

        private void TakeTransition(AnimatorController c)
        {
            string current = state == null ? null : state.name;
            foreach (AnimatorController.Transition t in c.transitions)
            {
                if (t.from != null && t.from != current) continue;
                if (t.isTrigger)
                {
                    if (!triggers.Contains(t.parameter)) continue;
                    triggers.Remove(t.parameter);
                }
                else
                {
                    if (t.from == null && t.to == current) continue;
                    bool holds = t.isBool ? GetBool(t.parameter) == t.boolValue : GetInteger(t.parameter) == t.intValue;
                    if (!holds) continue;
                }
                AnimatorController.State to = c.FindState(t.to);
                if (to == null) continue;
                Enter(to, 0f);
                return;
            }
        }

        private void Advance(AnimatorController c, float dt)
        {
            if (state == null || dt <= 0f) return;
            float from = stateTime;
            float to = stateTime + dt;
            for (int guard = 0; guard < 32 && state != null; guard++)
            {
                AnimatorController.State s = state;
                float length = s.clip.length;
                int serial = stateSerial;
                if (to < length || (s.loop && length <= 0f))
                {
                    stateTime = to;
                    Fire(s, from, to, false);
                    return;
                }
                stateTime = length;
                if (!Fire(s, from, length, true) || serial != stateSerial) return;
                to -= length;
                from = 0f;
                if (s.loop)
                {
                    stateTime = 0f;
                    continue;
                }
                Enter(c.FindState(s.next ?? c.defaultState), 0f);
            }
        }

        // Sends the events of s whose time lies in [from, to) (or [from, to] at the clip's end).
        // Returns false when an event left the Animator inactive or moved it to another state.
        private bool Fire(AnimatorController.State s, float from, float to, bool toInclusive)
        {
            int serial = stateSerial;
            foreach (AnimatorController.StateEvent e in s.events.ToArray())
            {
                if (e.time < from || e.time > to || (e.time == to && !toInclusive)) continue;
                gameObject.Internal_SendMessage(e.method, null);
                if (serial != stateSerial || !this || !enabled || !gameObject.activeInHierarchy) return false;
            }
            return true;
        }
    }
}
