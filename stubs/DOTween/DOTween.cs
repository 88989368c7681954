// Stand-in for DOTween's DOTween class (DG.Tweening): makes sequences and generic tweens and keeps the list of
// running tweens. One hidden MonoBehaviour on a DontDestroyOnLoad GameObject, made on first use, advances them every
// Update by the scaled Time.deltaTime; if the host has destroyed it (a reset), the old tweens are dropped and a new
// one is made. New tweens play by themselves from the next update; a tween put in a sequence is driven by the
// sequence only. A tween whose target object was destroyed is killed silently. An error inside a callback is logged
// as a warning and the tween goes on (as DOTween's safe mode does).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenDriver driver;

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            AddActive(s);
            return s;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(null, getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k);
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Make(null, getter, setter, endValue, duration, LerpColor);
        }

        // A tween of one value: the start is read when the tween first runs (or, after From(), the current value
        // becomes the end and the given end the start, applied at once).
        internal static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue,
            float duration, Func<T, T, float, T> lerp)
        {
            Tweener t = new Tweener();
            T start = default(T);
            T end = endValue;
            bool isFrom = false;
            t.startup = () =>
            {
                if (!isFrom)
                {
                    start = getter();
                }
            };
            t.apply = k => setter(lerp(start, end, k));
            t.from = () =>
            {
                isFrom = true;
                end = getter();
                start = endValue;
                setter(start);
            };
            return Add(t, target, duration);
        }

        internal static Tweener Add(Tweener t, object target, float duration)
        {
            t.target = target;
            t.duration = duration > 0f ? duration : 0f;
            AddActive(t);
            return t;
        }

        internal static Color LerpColor(Color a, Color b, float k)
        {
            return new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k);
        }

        internal static void AddActive(Tween t)
        {
            if (driver == null)
            {
                foreach (Tween old in tweens)
                {
                    old.active = false;
                    old.playing = false;
                }
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenDriver>();
            }
            tweens.Add(t);
        }

        internal static void RemoveActive(Tween t)
        {
            tweens.Remove(t);
        }

        internal static void Kill(Tween t, bool complete)
        {
            if (t == null || !t.active || t.parent != null)
            {
                return;
            }
            if (complete)
            {
                t.GoTo(t.duration);
            }
            t.active = false;
            t.playing = false;
            tweens.Remove(t);
        }

        internal static int KillTarget(object target, bool complete)
        {
            int killed = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && ReferenceEquals(t.target, target))
                {
                    Kill(t, complete);
                    killed++;
                }
            }
            return killed;
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: an error inside a tween callback was caught: " + e);
            }
        }

        // One frame: every running top-level tween that existed when the frame began moves on by deltaTime;
        // a finished or failed one is removed.
        internal static void Step(float deltaTime)
        {
            if (tweens.Count == 0)
            {
                return;
            }
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null || !t.playing && !t.TargetDestroyed)
                {
                    continue;
                }
                t.GoTo(t.position + deltaTime);
                if (t.completed || !t.active)
                {
                    t.active = false;
                    t.playing = false;
                    tweens.Remove(t);
                }
            }
        }
    }

    // The hidden driver object's component.
    internal sealed class DOTweenDriver : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Step(Time.deltaTime);
        }
    }
}
