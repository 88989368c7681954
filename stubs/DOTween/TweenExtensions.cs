// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions (DG.Tweening): the settings, sequence building
// and control calls the code makes. Append puts a part after the sequence's current end, Join at the start of the
// last part, interval or callback added; Kill(true) completes first (OnComplete fires), Kill() stops without it.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            t.curve = null;
            return t;
        }

        // The curve is stretched over the tween (its last key's time is the end); a curve without keys eases linearly.
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            t.ease = Ease.Linear;
            t.curve = null;
            if (animCurve != null && animCurve.length > 0)
            {
                float end = animCurve.keys[animCurve.length - 1].time;
                t.curve = animCurve;
                t.curveTime = end > 0f ? end : 1f;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Tweener From(this Tweener t)
        {
            if (t.from != null && !t.started)
            {
                try
                {
                    t.from();
                }
                catch (System.Exception e)
                {
                    Debug.LogWarning("DOTween: From() failed and the tween was killed: " + e);
                    DOTween.Kill(t, false);
                }
            }
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(s.duration, t, null);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Add(s.LastInsert, t, null);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AddInterval(interval);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Add(s.duration, null, callback);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t.active && t.parent == null)
            {
                t.playing = true;
            }
            return t;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            DOTween.Kill(t, complete);
        }

        public static bool IsPlaying(this Tween t)
        {
            return t.active && t.playing;
        }
    }
}
