/*
 * Scrolls the card management list to a configured position while the tutorial overlay is hidden,
 * then ends the step. StartStep sets the guide's alpha to zero, hides its next button and starts
 * Init on the guide. Init waits three frames, then tweens the scroller content. When the tween
 * finishes it calls Complete, which restores the tutorial's alpha.
 */
using System.Collections;
using _Scripts.Screens;
using DG.Tweening;
using Opencoding.CommandHandlerSystem;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.TutorialManager;
using UnityEngine;
using UnityEngine.UI;

namespace Tutorial.CardManagmentScreen
{
    public class CardManagmentScrollTo : TutorialStep
    {
        /// <inheritdoc />
        public override void StartStep(Nordedor.Framework.ScreenManager.ScreenView triggerScreen,
            Nordedor.Framework.TutorialManager.OnBoarding.OnBoardingGuidePrefab onBoardingGuide, Nordedor.Framework.TutorialManager.Tutorial tutorial)
        {
            base.StartStep(triggerScreen, onBoardingGuide, tutorial);
            var screen = (_Scripts.Screens.CardManagmentScreen) triggerScreen;
            // The overlay stays invisible for the whole scroll and is shown again only in
            // Complete.
            onBoarding.SetAlpha(0);
            onBoarding.ShowNextButton(false);
            // The coroutine runs on the guide object, so it stops if that GameObject is
            // deactivated or destroyed.
            onBoarding.StartCoroutine(Init(screen));
        }

        private IEnumerator Init(_Scripts.Screens.CardManagmentScreen screen)
        {
            Log.Debug("Courutine start");
            // Yielding a plain value waits one frame, so three frames pass before the tween
            // starts.
            yield return 1;
            yield return 1;
            yield return 1;
            // The content's anchored position is moved to TargetPosition over 0.2 seconds.
            // Complete is the tween's OnComplete callback, so the step ends only if the tween
            // finishes.
            screen.Scroller.content.DOAnchorPos(Definition.Description.TargetPosition, 0.2f)
                .OnComplete(Complete);
        }

        /// <inheritdoc />
        public override void Complete()
        {
            base.Complete();
            // This undoes the zero alpha set in StartStep.
            onBoarding.SetAlpha(Tutorial.Alpha);
        }
    }
}
