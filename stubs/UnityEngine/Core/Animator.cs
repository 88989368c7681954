// Stand-in for Unity's Animator, RuntimeAnimatorController and AnimatorOverrideController, kept plain: a
// controller is a list of clips (data file {"type":"UnityEngine.RuntimeAnimatorController",
// "fields":{"clips":["Anim/Box/Land","Anim/Box/Open"]}}); SetTrigger(name) plays the clip
// whose name equals the trigger name (else the first whose name contains it, ignoring case) over
// scaled time, calling its events by name on the Animator's object; a clip plays once unless its wrapMode
// loops. Parameters (bool, float, trigger) are stored; bools are read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        [SerializeField]
        protected AnimationClip[] clips = new AnimationClip[0];

        public virtual AnimationClip[] animationClips
        {
            get { return (AnimationClip[])clips.Clone(); }
        }
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        RuntimeAnimatorController controller;
        readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();

        public AnimatorOverrideController()
        {
        }

        public AnimatorOverrideController(RuntimeAnimatorController controller)
        {
            this.controller = controller;
        }

        // The clip that replaces the controller's clip of that name (null: none).
        public AnimationClip this[string name]
        {
            get
            {
                AnimationClip clip;
                return overrides.TryGetValue(name, out clip) ? clip : null;
            }
            set { overrides[name] = value; }
        }

        public override AnimationClip[] animationClips
        {
            get
            {
                AnimationClip[] original = controller != null ? controller.animationClips : new AnimationClip[0];
                for (int i = 0; i < original.Length; i++)
                {
                    AnimationClip replacement;
                    if (original[i] != null && overrides.TryGetValue(original[i].name, out replacement) && replacement != null)
                    {
                        original[i] = replacement;
                    }
                }
                return original;
            }
        }
    }

    public class Animator : Behaviour
    {
        RuntimeAnimatorController controller;
        [NonSerialized]
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized]
        AnimationState current;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set { controller = value; }
        }

        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool value)
        {
            // Bools and floats are only stored and change nothing that plays, whereas in Unity the
            // controller's transitions can read them.
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && v is bool && (bool)v;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            // Unity's SetTrigger only sets a parameter that the controller's transitions consume.
            // Here a matching clip starts at once, with no transition or blending, and the trigger
            // is stored only when no clip matches.
            if (!Play(name, false))
            {
                parameters[name] = true;
            }
        }

        bool Play(string name, bool warn)
        {
            AnimationClip clip = FindClip(name);
            if (clip == null)
            {
                if (warn)
                {
                    CoreLog.Warning("Animator on '" + this.name + "': no state '" + name + "'");
                }
                return false;
            }
            current = new AnimationState(clip, clip.name);
            current.playing = true;
            current.justStarted = true;
            return true;
        }

        AnimationClip FindClip(string name)
        {
            if (controller == null)
            {
                return null;
            }
            AnimationClip[] clips = controller.animationClips;
            foreach (AnimationClip c in clips)
            {
                if (c != null && c.name == name)
                {
                    return c;
                }
            }
            foreach (AnimationClip c in clips)
            {
                if (c != null && c.name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return c;
                }
            }
            return null;
        }

        internal void Tick(float dt)
        {
            AnimationState state = current;
            if (state == null || !state.playing)
            {
                return;
            }
            if (!state.Advance(dt * speed, gameObject, () => !destroyed && current == state))
            {
                state.playing = false;
            }
        }
    }
}
