/*
 * One-shot guide. It can take its target from a callback, retrying a few times while that callback
 * returns null. The first click raises _OnClick and removes the overlay.
 */
using Assets.Nordedor.Framework.UnityComponents.Callbacks;
using Nordedor.Framework.Components;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using Nordedor.Framework.Core.Mediator;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Extensions;
using TMPro;

namespace Nordedor.Framework.TutorialManager.OnBoarding
{
    public class QuickOnboardingGuide : OnboardingGuide
    {
        public OnBoardingUnityEvent _OnClick;
        [HideInInspector]
        public MonoTargetingMethodType _TargetType;
        [HideInInspector]
        public RectTransformCallback _TargetCallback;
        protected override void Setup()
        {
            // Only the callback targeting type looks up a target; other types keep the _Target
            // already set.
            if (_TargetType == MonoTargetingMethodType.Callback)
            {
                if (_TargetCallback.IsReady())
                {
                    _Target = _TargetCallback.Invoke();
                    // A null result re-runs OnEnable after 0.2 seconds. This happens at most five
                    // times, with _retries counting 0 to 4, and Init resets the count once a
                    // target is found.
                    if (_Target == null && _retries < 5)
                    {
                        this.Execute(OnEnable, 0.2f);
                        _retries++;
                    }
                }
            }
        }
        protected override void OnClick()
        {
            _OnClick.Invoke(this);
            Destroy();
        }

        /// <summary>
        /// Re-runs only Setup, so a new target does not move the cut-out until TargetChanged runs.
        /// </summary>
        public override void Refresh()
        {
            Setup();
        }
    }
}
