/*
 * Flashes a full-screen tint: a DOTween sequence fades the material color up to the given color at
 * MaxAlpha, then back to transparent.
 */
using DG.Tweening;
using Nordedor.Framework.Components.DORDELIX;
using Nordedor.Framework.Core.Scene.Elements;
using Nordedor.Framework.Core.Singleton;
using UnityEngine;

namespace _Scripts.UI
{
    public class ScreenEffect : SingletonMono<ScreenEffect>
    {
        public DynamicMaterial Image;

        public float MaxAlpha;

        public void DoFade(float lenght, Color color)
        {
            Color to = new Color(color.r, color.g, color.b,MaxAlpha);
            // Each half of the sequence takes half the length, so DoFade(1, red) reaches red at
            // MaxAlpha after 0.5 seconds and clear after 1 second.
            DOTween.Sequence().Append(Image.DOColor(to, lenght/2)).Append(Image.DOColor(Color.clear, lenght/2));
                
        }
    }
}
