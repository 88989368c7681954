/*
 * Guide that walks one overlay through several targets. Setup reads the step count and the first
 * target from callbacks. Each click, after a short delay, advances the step and raises _OnClick
 * with the step number. It then fetches the next target half a second later. The click that
 * reaches the step count also raises _OnFinished and removes the overlay.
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
using Nordedor.Framework.Core.Logging;
using StackableDecorator;

namespace Nordedor.Framework.TutorialManager.OnBoarding
{
    public class StepsOnBoardingGuide : OnboardingGuide
    {
        public OnBoardingIntUnityEvent _OnClick;
        public UnityEvent _OnFinished;
        public RectTransformCallback _NextTargetCallback;
        public IntCallback _StepCountCallback;

        /// <summary>
        /// Clicks counted since the last Setup; serialized so it appears in the inspector.
        /// </summary>
        [SerializeField]
        [Heading(4f, 0f, 0f, 0f, width = 1f, height = 22f, style = "PR Insertion")]
        [StackableField]
        private int m_step;
        /// <summary>
        /// Step total read from _StepCountCallback in Setup; it keeps its old value when the
        /// callback is not ready.
        /// </summary>
        private int m_numberOfSteps;

        protected override void Setup()
        {
            m_step = 0;
            if (_StepCountCallback.IsReady())
            {
                Log.Debug("Tutorial setps");
                m_numberOfSteps = _StepCountCallback.Invoke();
            }
            if (_NextTargetCallback.IsReady())
            {
                Log.Debug("Tutorial next target");
                _Target = _NextTargetCallback.Invoke();
            }
        }

        protected override void OnClick()
        {
            this.Execute(Clicked, 0.15f);
        }

        private void Clicked()
        {
            // A second click within the delay of the last step comes after the guide has gone.
            if (_TutorialView == null)
            {
                return;
            }
            // Counted here, so each delayed click sees its own step, even when two come within
            // the delay.
            m_step++;
            // Example with 3 steps: clicks 1 and 2 raise _OnClick(1) and (2) and schedule
            // NextTarget; click 3 raises _OnClick(3) and _OnFinished, then destroys the overlay.
            if (m_numberOfSteps == m_step)
            {
                _OnClick.Invoke(this, m_step);
                _OnFinished.Invoke();
                Destroy();
                return;
            }
            _OnClick.Invoke(this,m_step);
            this.Execute(NextTarget, 0.5f);
        }

        public override void Refresh()
        {
            Setup();
            // Setup has just set m_step to 0, so this fires only when the callback reported zero
            // steps.
            if (m_numberOfSteps == m_step)
            {
                _OnFinished.Invoke();
            }
        }

        private void NextTarget()
        {
            // If the callback is not ready, the previous target stays and TargetChanged only
            // refreshes its rect.
            if (_NextTargetCallback.IsReady())
            {
                _Target = _NextTargetCallback.Invoke();
            }
            TargetChanged();
        }
    }
}
