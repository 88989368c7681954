/*
 * DOTween helpers that pop a transform in and out. Show scales from the current size to 1.1 over
 * animationTime, then settles to 1 in a fixed 0.2 s. Hide swells to 1.1 in 0.2 s, then shrinks to
 * zero over animationTime. Each returns its sequence and calls the optional callback once the
 * sequence finishes.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Nordedor.Framework.UnityComponents.Extensions
{
    public static class TweenExtensions
    {
        public static Tween DOAnimateShow(this Transform transform, float animationTime, Action callback = null)
        {
            return DOTween.Sequence().Append(transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), animationTime)).Append(transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f)).AppendCallback(() =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public static Tween DOAnimateHide(this Transform transform, float animationTime, Action callback = null)
        {
            return DOTween.Sequence().Append(transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.2f)).Append(transform.DOScale(new Vector3(0f, 0f, 0f), animationTime)).AppendCallback(() =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }
    }
}
