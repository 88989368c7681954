/*
 * Holds the shared flow for card-screen steps that highlight one element and wait for a tap on it.
 * StartStep shows the overlay at the tutorial's alpha, hides the next button and starts Init on
 * the guide. After the frame delay, HighlitCard asks the subclass for a transform through
 * GetCardTarget, masks it with SetTarget and places the description beside it. A tap on the target
 * completes the step unless a subclass overrides OnTargetClick.
 */
using System.Collections;
using _Scripts.Screens;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.TutorialManager;
using UnityEngine;
using UnityEngine.UI;

namespace Tutorial.CardManagmentScreen
{
    public abstract class CardSelectionBase:TutorialStep
    {
        
        
        /// <inheritdoc />
        public override void StartStep(Nordedor.Framework.ScreenManager.ScreenView triggerScreen,
            Nordedor.Framework.TutorialManager.OnBoarding.OnBoardingGuidePrefab onBoardingGuide, Nordedor.Framework.TutorialManager.Tutorial tutorial)
        {
            base.StartStep(triggerScreen, onBoardingGuide, tutorial);
            // The cast throws InvalidCastException if the step is triggered from any other screen
            // type.
            var screen = (_Scripts.Screens.CardManagmentScreen) triggerScreen;
            onBoarding.SetAlpha(Tutorial.Alpha);
            onBoarding.ShowNextButton(false);
            onBoarding.StartCoroutine(Init(screen));
        }

        /// <summary>
        /// Four frames pass before the target is looked up, so the card instances and their layout
        /// exist first: a screen shown for the first time refills its cards two frames after its Start.
        /// </summary>
        private IEnumerator Init(_Scripts.Screens.CardManagmentScreen screen)
        {
            Log.Debug("Courutine start");
            yield return 1;
            yield return 1;
            yield return 1;
            yield return 1;
            HighlitCard(screen);
        }

        private void HighlitCard(_Scripts.Screens.CardManagmentScreen screen)
        {
            Log.Debug("Courutine wait");
            Log.Debug("get target");
            // GetCardTarget is called only after the frame delay, so subclasses may look up card
            // instances there.
            var target = GetCardTarget(screen);
            Log.Debug("target "+target);
            Log.Debug("set target");
            // SetTarget gets the RectTransform of the returned transform, so the target is
            // expected to be a UI element.
            SetTarget(target.GetComponent<RectTransform>());
            Log.Debug("set description");

            SetDescription(onBoarding, target.gameObject);
        }

        /// <inheritdoc />
        protected override void OnTargetClick(object sender, RectTransform e)
        {
            // By default the tap only ends the step; subclasses override this to also pass the tap
            // on to the real card or button.
            Complete();
        }


        /// <summary>
        /// Returns the transform to highlight. Each subclass decides which card or which button on
        /// a card it is.
        /// </summary>
        protected abstract Transform GetCardTarget(_Scripts.Screens.CardManagmentScreen cardScreen);
    }
}
