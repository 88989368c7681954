// Stand-in for DOTween's shortcut extensions (DG.Tweening: ShortcutExtensions, DOTweenModuleUI,
// ShortcutExtensionsTMPText): the DO... calls the code makes on Transform, Camera, RectTransform, Image, Text,
// ScrollRect and TMP_Text, each a tween whose target is the object it was called on (so DOKill finds it).
// The `snapping` flags are accepted and ignored (the code passes false). A path tween goes through the current
// position and the given points (straight or Catmull-Rom segments of equal time); a shake moves the rotation by
// random offsets that die away and ends where it began.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static readonly System.Random random = new System.Random();

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, () => target.position, x => target.position = x, endValue, duration, Lerp3);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, () => target.localPosition, x => target.localPosition = x, endValue, duration, Lerp3);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, () => target.localPosition.x, x =>
            {
                Vector3 v = target.localPosition;
                v.x = x;
                target.localPosition = v;
            }, endValue, duration, Lerp1);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, () => target.localPosition.y, y =>
            {
                Vector3 v = target.localPosition;
                v.y = y;
                target.localPosition = v;
            }, endValue, duration, Lerp1);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(target, () => target.localScale, x => target.localScale = x, endValue, duration, Lerp3);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.localScale.x, x =>
            {
                Vector3 v = target.localScale;
                v.x = x;
                target.localScale = v;
            }, endValue, duration, Lerp1);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.localScale.y, y =>
            {
                Vector3 v = target.localScale;
                v.y = y;
                target.localScale = v;
            }, endValue, duration, Lerp1);
        }

        // Adds only its own change each step, so it adds up with other tweens moving the same object.
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration,
            bool snapping = false)
        {
            Tweener t = new Tweener();
            Vector3 done = Vector3.zero;
            t.apply = k =>
            {
                Vector3 now = byValue * k;
                target.localPosition = target.localPosition + (now - done);
                done = now;
            };
            return DOTween.Add(t, target, duration);
        }

        /// <summary>
        /// Here each segment takes an equal share of the time, and any type other than Linear is
        /// drawn as Catmull-Rom; DOTween moves along a path at constant speed.
        /// </summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration,
            PathType pathType = PathType.Linear)
        {
            Tweener t = new Tweener();
            Vector3[] points = null;
            t.startup = () =>
            {
                points = new Vector3[path.Length + 1];
                points[0] = target.localPosition;
                Array.Copy(path, 0, points, 1, path.Length);
            };
            t.apply = k => target.localPosition = PathPoint(points, k, pathType);
            return DOTween.Add(t, target, duration);
        }

        /// <summary>
        /// In this stub, randomness is ignored and each offset is drawn independently per axis
        /// within plus or minus strength; in DOTween, randomness sets how much the shake direction
        /// varies.
        /// </summary>
        public static Tweener DOShakeRotation(this Camera target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90, bool fadeOut = true)
        {
            Tweener t = new Tweener();
            t.ease = Ease.Linear;
            Transform tr = target.transform;
            Vector3 origin = Vector3.zero;
            Vector3[] offsets = null;
            t.startup = () =>
            {
                origin = tr.localEulerAngles;
                int n = Math.Max(2, (int)(vibrato * duration));
                offsets = new Vector3[n + 1];
                offsets[0] = Vector3.zero;
                offsets[n] = Vector3.zero;
                for (int i = 1; i < n; i++)
                {
                    float decay = fadeOut ? 1f - (float)i / n : 1f;
                    offsets[i] = new Vector3(strength.x * Random1() * decay, strength.y * Random1() * decay,
                        strength.z * Random1() * decay);
                }
            };
            t.apply = k =>
            {
                int n = offsets.Length - 1;
                float f = Mathf.Clamp01(k) * n;
                int i = Math.Min((int)f, n - 1);
                tr.localEulerAngles = origin + Lerp3(offsets[i], offsets[i + 1], f - i);
            };
            return DOTween.Add(t, target, duration);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.KillTarget(target, complete);
        }

        internal static float Lerp1(float a, float b, float k)
        {
            return a + (b - a) * k;
        }

        internal static Vector2 Lerp2(Vector2 a, Vector2 b, float k)
        {
            return new Vector2(a.x + (b.x - a.x) * k, a.y + (b.y - a.y) * k);
        }

        internal static Vector3 Lerp3(Vector3 a, Vector3 b, float k)
        {
            return new Vector3(a.x + (b.x - a.x) * k, a.y + (b.y - a.y) * k, a.z + (b.z - a.z) * k);
        }

        private static float Random1()
        {
            return (float)(random.NextDouble() * 2.0 - 1.0);
        }

        private static Vector3 PathPoint(Vector3[] p, float k, PathType type)
        {
            int n = p.Length - 1;
            if (n <= 0)
            {
                return p[0];
            }
            float f = Mathf.Clamp01(k) * n;
            int i = Math.Min((int)f, n - 1);
            float u = f - i;
            if (type == PathType.Linear)
            {
                return Lerp3(p[i], p[i + 1], u);
            }
            Vector3 p0 = p[Math.Max(i - 1, 0)];
            Vector3 p1 = p[i];
            Vector3 p2 = p[i + 1];
            Vector3 p3 = p[Math.Min(i + 2, n)];
            return new Vector3(CatmullRom(p0.x, p1.x, p2.x, p3.x, u), CatmullRom(p0.y, p1.y, p2.y, p3.y, u),
                CatmullRom(p0.z, p1.z, p2.z, p3.z, u));
        }

        private static float CatmullRom(float p0, float p1, float p2, float p3, float u)
        {
            return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u * u
                + (3f * p1 - p0 - 3f * p2 + p3) * u * u * u);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.color.a, a => target.color = Alpha(target.color, a), endValue,
                duration, ShortcutExtensions.Lerp1);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.color.a, a => target.color = Alpha(target.color, a), endValue,
                duration, ShortcutExtensions.Lerp1);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            if (endValue > 1f)
            {
                endValue = 1f;
            }
            else if (endValue < 0f)
            {
                endValue = 0f;
            }
            return DOTween.Make(target, () => target.fillAmount, x => target.fillAmount = x, endValue, duration,
                ShortcutExtensions.Lerp1);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration,
            bool snapping = false)
        {
            return DOTween.Make(target, () => target.anchoredPosition, x => target.anchoredPosition = x, endValue,
                duration, ShortcutExtensions.Lerp2);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration,
            bool snapping = false)
        {
            return DOTween.Make(target, () => target.anchoredPosition.x, x =>
            {
                Vector2 v = target.anchoredPosition;
                v.x = x;
                target.anchoredPosition = v;
            }, endValue, duration, ShortcutExtensions.Lerp1);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration,
            bool snapping = false)
        {
            return DOTween.Make(target, () => target.anchoredPosition.y, y =>
            {
                Vector2 v = target.anchoredPosition;
                v.y = y;
                target.anchoredPosition = v;
            }, endValue, duration, ShortcutExtensions.Lerp1);
        }

        public static Tweener DOAnchorMax(this RectTransform target, Vector2 endValue, float duration,
            bool snapping = false)
        {
            return DOTween.Make(target, () => target.anchorMax, x => target.anchorMax = x, endValue, duration,
                ShortcutExtensions.Lerp2);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration,
            bool snapping = false)
        {
            return DOTween.Make(target, () => target.sizeDelta, x => target.sizeDelta = x, endValue, duration,
                ShortcutExtensions.Lerp2);
        }

        public static Tweener DOVerticalNormalizedPos(this ScrollRect target, float endValue, float duration,
            bool snapping = false)
        {
            return DOTween.Make(target, () => target.verticalNormalizedPosition,
                x => target.verticalNormalizedPosition = x, endValue, duration, ShortcutExtensions.Lerp1);
        }

        internal static Color Alpha(Color c, float a)
        {
            return new Color(c.r, c.g, c.b, a);
        }
    }

    public static class ShortcutExtensionsTMPText
    {
        public static Tweener DOFade(this TMP_Text target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.color.a, a => target.color = DOTweenModuleUI.Alpha(target.color, a),
                endValue, duration, ShortcutExtensions.Lerp1);
        }
    }
}
