// Stand-in for Unity's legacy animation: AnimationClip (its length and events are data, see Resources.cs:
// {"type":"UnityEngine.AnimationClip","fields":{"length":1.0,"wrapMode":0,"events":[{"time":0.5,
// "functionName":"X","stringParameter":"","intParameter":0,"floatParameter":0}]}}), AnimationEvent,
// AnimationState, WrapMode and the Animation component. Nothing is drawn: a playing state's time advances
// with scaled time (SceneRegistry.Frame), and each event it passes calls its method by name (any access) on the
// MonoBehaviours of the animated object, like SendMessage. Once / Default / Clamp clips stop at the end,
// Loop and PingPong clips wrap, ClampForever holds the last frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        /// <summary>
        /// Unity also names the value 1 (Once and Clamp). A clip whose data holds 1 still stops at
        /// its end, because Advance stops every mode other than Loop, PingPong and ClampForever
        /// when it reaches the end.
        /// </summary>
        Default = 0,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    [Serializable]
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName = "";
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
    }

    public sealed class AnimationClip : Object
    {
        [SerializeField]
        float m_Length;
        [SerializeField]
        AnimationEvent[] m_Events = new AnimationEvent[0];

        public float length
        {
            get { return m_Length; }
            internal set { m_Length = value; }
        }

        public WrapMode wrapMode { get; set; }

        // A copy, sorted by time, as Unity gives it.
        public AnimationEvent[] events
        {
            get { return (AnimationEvent[])m_Events.Clone(); }
            set
            {
                List<AnimationEvent> sorted = new List<AnimationEvent>(value ?? new AnimationEvent[0]);
                sorted.Sort((a, b) => a.time.CompareTo(b.time));
                m_Events = sorted.ToArray();
            }
        }

        internal AnimationEvent[] EventsNoCopy
        {
            get { return m_Events; }
        }
    }

    public sealed class AnimationState
    {
        internal bool playing;
        internal bool justStarted;

        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
            wrapMode = clip.wrapMode;
        }

        public AnimationClip clip { get; private set; }

        public string name { get; set; }

        public float time { get; set; }

        public float speed { get; set; } = 1f;

        public WrapMode wrapMode { get; set; }

        public float length
        {
            get { return clip.length; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        // Advances the time, calling the events passed; false when a non-looping clip has ended.
        internal bool Advance(float dt, GameObject target, Func<bool> stillValid)
        {
            float from = time;
            // A negative speed only lowers time: no event fires, and time goes below 0 without
            // wrapping or stopping, whereas Unity plays the clip backwards.
            float to = time + dt * speed;
            bool inclusiveStart = justStarted;
            justStarted = false;
            float len = clip.length;
            WrapMode mode = wrapMode == WrapMode.Default ? clip.wrapMode : wrapMode;
            // PingPong wraps the same way Loop does, restarting at time 0 and firing events
            // forward only, whereas Unity plays it back and forth.
            bool loops = (mode == WrapMode.Loop || mode == WrapMode.PingPong) && len > 0f;
            if (!loops && to >= len)
            {
                time = len;
                Fire(from, len, inclusiveStart, target, stillValid);
                if (mode == WrapMode.ClampForever)
                {
                    return true;
                }
                time = 0f;
                return false;
            }
            if (loops && to >= len)
            {
                Fire(from, len, inclusiveStart, target, stillValid);
                float rest = to - len;
                int guard = 0;
                while (rest >= len && guard++ < 100)
                {
                    Fire(0f, len, true, target, stillValid);
                    rest -= len;
                }
                time = rest;
                Fire(0f, rest, true, target, stillValid);
                return true;
            }
            time = to;
            Fire(from, to, inclusiveStart, target, stillValid);
            return true;
        }

        void Fire(float from, float to, bool inclusiveStart, GameObject target, Func<bool> stillValid)
        {
            foreach (AnimationEvent e in clip.EventsNoCopy)
            {
                bool after = inclusiveStart ? e.time >= from : e.time > from;
                if (after && e.time <= to)
                {
                    if (!stillValid())
                    {
                        return;
                    }
                    Messages.SendAnimationEvent(target, e);
                }
            }
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        [NonSerialized]
        readonly List<AnimationState> states = new List<AnimationState>();
        AnimationClip defaultClip;
        bool autoPlayChecked;

        public AnimationClip clip
        {
            get { return defaultClip; }
            set { defaultClip = value; }
        }

        public bool playAutomatically { get; set; } = true;

        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name]
        {
            get { return Find(name); }
        }

        AnimationState Find(string name)
        {
            foreach (AnimationState s in states)
            {
                if (s.name == name)
                {
                    return s;
                }
            }
            return null;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null)
            {
                return;
            }
            AnimationState old = Find(newName);
            if (old != null)
            {
                states.Remove(old);
            }
            AnimationState state = new AnimationState(clip, newName);
            if (wrapMode != WrapMode.Default && clip.wrapMode == WrapMode.Default)
            {
                state.wrapMode = wrapMode;
            }
            states.Add(state);
        }

        public bool Play()
        {
            return defaultClip != null && Play(defaultClip.name);
        }

        // Plays the named state from its current time, stopping the others.
        public bool Play(string animation)
        {
            AnimationState state = Find(animation);
            if (state == null && defaultClip != null && defaultClip.name == animation)
            {
                AddClip(defaultClip, animation);
                state = Find(animation);
            }
            if (state == null)
            {
                CoreLog.Warning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState s in states)
            {
                if (s != state)
                {
                    s.playing = false;
                    s.time = 0f;
                }
            }
            if (!state.playing)
            {
                state.playing = true;
                state.justStarted = true;
            }
            autoPlayChecked = true;
            return true;
        }

        public IEnumerator GetEnumerator()
        {
            return states.ToArray().GetEnumerator();
        }

        internal void Tick(float dt)
        {
            if (!autoPlayChecked)
            {
                autoPlayChecked = true;
                if (playAutomatically && defaultClip != null)
                {
                    Play();
                }
            }
            foreach (AnimationState s in states.ToArray())
            {
                if (!s.playing)
                {
                    continue;
                }
                if (!s.Advance(dt, gameObject, () => !destroyed && s.playing))
                {
                    s.playing = false;
                }
                if (destroyed)
                {
                    return;
                }
            }
        }
    }
}
