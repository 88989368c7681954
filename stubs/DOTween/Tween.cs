// Stand-in for DOTween's Tween, Tweener and Sequence (DG.Tweening): a tween is a timeline of `duration` seconds that
// the DOTween driver (DOTween.cs) advances on the engine clock. A Tweener moves one value from its start (read when
// it first runs) to its end through an ease; a Sequence runs its parts and callbacks at their places on its own
// timeline and drives them itself. Also the Ease, PathType and delegate types the code uses.
// Easing (a tween's default is OutQuad, as in DOTween): Linear, In/Out/InOut Sine, Quad, Cubic and OutBack, the
// members of Ease below (the others of DOTween's enum are left out, nobody uses them); an AnimationCurve ease
// evaluates the curve stretched over the tween. A Sequence's own ease is kept but not applied (its timeline runs
// linearly). Not written (nobody calls them): loops, delays, update types, ids, rewinding.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        OutBack
    }

    public enum PathType
    {
        Linear,
        CatmullRom
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float position;
        internal bool active = true;
        internal bool playing = true;
        internal bool started;
        internal bool completed;
        internal Sequence parent;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal float curveTime = 1f;
        internal TweenCallback onComplete;

        internal bool TargetDestroyed
        {
            get
            {
                UnityEngine.Object o = target as UnityEngine.Object;
                return !ReferenceEquals(o, null) && o == null;
            }
        }

        // Moves the timeline to `to` (clamped to the end): starts up on the first call, applies the value, and fires
        // OnComplete once on reaching the end. A destroyed target or a failing setter ends the tween silently.
        internal void GoTo(float to)
        {
            if (!active || completed)
            {
                return;
            }
            if (TargetDestroyed)
            {
                active = false;
                playing = false;
                return;
            }
            if (to > duration)
            {
                to = duration;
            }
            try
            {
                if (!started)
                {
                    started = true;
                    Startup();
                }
                position = to;
                Apply(to);
            }
            catch (Exception e)
            {
                if (!TargetDestroyed)
                {
                    Debug.LogWarning("DOTween: a tween's getter or setter failed and the tween was killed: " + e);
                }
                active = false;
                playing = false;
                return;
            }
            if (active && position >= duration)
            {
                completed = true;
                DOTween.Fire(onComplete);
            }
        }

        internal abstract void Startup();

        internal abstract void Apply(float at);
    }

    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> apply;
        internal Action from;

        internal Tweener()
        {
        }

        internal override void Startup()
        {
            if (startup != null)
            {
                startup();
            }
        }

        internal override void Apply(float at)
        {
            float k = duration > 0f ? at / duration : 1f;
            if (k > 1f)
            {
                k = 1f;
            }
            apply(curve != null ? curve.Evaluate(k * curveTime) : Evaluate(ease, k));
        }

        internal static float Evaluate(Ease ease, float k)
        {
            switch (ease)
            {
                case Ease.InSine:
                    return 1f - (float)Math.Cos(k * Math.PI / 2);
                case Ease.OutSine:
                    return (float)Math.Sin(k * Math.PI / 2);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * k) - 1f);
                case Ease.InQuad:
                    return k * k;
                case Ease.OutQuad:
                    return -k * (k - 2f);
                case Ease.InOutQuad:
                    return k < 0.5f ? 2f * k * k : -1f + (4f - 2f * k) * k;
                case Ease.InCubic:
                    return k * k * k;
                case Ease.OutCubic:
                    k -= 1f;
                    return k * k * k + 1f;
                case Ease.InOutCubic:
                    return k < 0.5f ? 4f * k * k * k : (k - 1f) * (2f * k - 2f) * (2f * k - 2f) + 1f;
                case Ease.OutBack:
                    const float s = 1.70158f;
                    k -= 1f;
                    return k * k * ((s + 1f) * k + s) + 1f;
                default:
                    return k;
            }
        }
    }

    public sealed class Sequence : Tween
    {
        private sealed class Part
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        private List<Part> parts = new List<Part>();
        private bool sorted = true;
        private float lastInsert;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal void Add(float start, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                DOTween.RemoveActive(tween);
                tween.parent = this;
                tween.playing = false;
                if (start + tween.duration > duration)
                {
                    duration = start + tween.duration;
                }
            }
            else if (start > duration)
            {
                duration = start;
            }
            parts.Add(new Part { start = start, tween = tween, callback = callback });
            lastInsert = start;
            sorted = false;
        }

        internal void AddInterval(float interval)
        {
            lastInsert = duration;
            duration += interval;
        }

        internal float LastInsert
        {
            get { return lastInsert; }
        }

        internal override void Startup()
        {
        }

        // Parts are visited in order of their start (insertion order among equal starts): each part that has begun
        // is moved to its own local time, each callback that has been reached fires once.
        internal override void Apply(float at)
        {
            if (!sorted)
            {
                parts = parts.OrderBy(p => p.start).ToList();
                sorted = true;
            }
            for (int i = 0; i < parts.Count && active; i++)
            {
                Part p = parts[i];
                if (p.start > at)
                {
                    break;
                }
                if (p.tween != null)
                {
                    p.tween.GoTo(at - p.start);
                }
                else if (!p.fired)
                {
                    p.fired = true;
                    DOTween.Fire(p.callback);
                }
            }
        }
    }
}
