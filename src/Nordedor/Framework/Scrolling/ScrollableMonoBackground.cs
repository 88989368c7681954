/*
 * Cross-fades two MoveableGraphic layers, with _Front recording which one is at full opacity.
 * Sprite sets from _ScrollSprites are loaded into the hidden or visible layer by a wrapped index,
 * FadeSwitch swaps the two layers' opacities, and Move positions both layers together so they stay
 * aligned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Nordedor.Framework.Scrolling
{
    [Serializable]
    public class ScrollableMonoBackground : MonoBehaviour
    {
        //Unity Hookups
        public MoveableGraphic _BackgroundFront;
        public MoveableGraphic _BackgroundBack;
        public Nordedor.Framework.UnityComponents.Utils.SpriteArray[] _ScrollSprites;

        //Settings
        public float _MoveSpeed = 1f;
        public float _FadeTime = 1f;
        public float _Opacity = 1f;

        //Internal Data
        protected bool _Front = true;
        
        private void Start()
        {
            _Front = true;
            // A zero duration sets the opacity at once, so the front layer starts shown and the
            // back hidden, matching _Front = true.
            _BackgroundFront.DOFade(_Opacity, 0);
            _BackgroundBack.DOFade(0, 0);
        }

        //Alternates the fade of the two background graphics
        public void FadeSwitch()
        {
            if (_Front)
            {
                _BackgroundFront.DOFade(0, _FadeTime);
                _BackgroundBack.DOFade(_Opacity, _FadeTime);
            }
            else
            {
                _BackgroundFront.DOFade(_Opacity, _FadeTime);
                _BackgroundBack.DOFade(0, _FadeTime);
            }

            // _Front flips as the tweens start, not when they end, so from here GetVisibleBack
            // returns the layer fading in.
            _Front = !_Front;
        }

        public void SetHiddenIndex(int index)
        {
            // Loading sprites here before FadeSwitch changes the layer that will fade in without
            // touching the one on screen.
            GetHiddenBack().SetSprites(_ScrollSprites[TrimIndex(index)]);
        }

        public void SetVisbleIndex(int index)
        {
            GetVisibleBack().SetSprites(_ScrollSprites[TrimIndex(index)]);
        }

        private int TrimIndex(int index)
        {
            // C# % keeps the sign of the dividend, so negatives are shifted into range: with 4
            // sets, -1 gives -1 and then 3, while 9 gives 1. An empty _ScrollSprites makes % throw
            // DivideByZeroException.
            if (index % _ScrollSprites.Length < 0)
                return _ScrollSprites.Length + index % _ScrollSprites.Length;
            else return index % _ScrollSprites.Length;               
            
        }

        /// <summary>
        /// Gets the currently fading in  graphic
        /// </summary>
        /// <returns>MoveableGraphic component</returns>
        public MoveableGraphic GetVisibleBack()
        {
            if (_Front == false)
            {
                return _BackgroundBack;
            }
            else return _BackgroundFront;
        }

        /// <summary>
        /// Gets the currently fading out graphic
        /// </summary>
        /// <returns>MoveableGraphic component</returns>
        public MoveableGraphic GetHiddenBack()
        {
            if (_Front == false)
            {
                return _BackgroundFront;
            }
            return _BackgroundBack;
        }

        public void Move(Vector2 slide, float shift = 0)
        {
            _BackgroundFront.MoveGraphic(slide, _MoveSpeed, shift);
            _BackgroundBack.MoveGraphic(slide, _MoveSpeed, shift);
        }
    }
}
