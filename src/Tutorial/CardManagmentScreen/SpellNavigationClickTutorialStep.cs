/*
 * Highlights the spell button in the card selector's navigation and, when it is tapped, switches
 * the selector to spells through NavigateSpell, then ends the step. Unlike the CardSelectionBase
 * steps, there is no frame delay: the target and the description are set directly in StartStep.
 */
using _Scripts.Screens;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.TutorialManager;
using UnityEngine;
using UnityEngine.UI;

namespace Tutorial.CardManagmentScreen
{
    public class SpellNavigationClickTutorialStep : TutorialStep
    {
        /// <inheritdoc />
        public override void StartStep(Nordedor.Framework.ScreenManager.ScreenView triggerScreen,
            Nordedor.Framework.TutorialManager.OnBoarding.OnBoardingGuidePrefab onBoardingGuide, Nordedor.Framework.TutorialManager.Tutorial tutorial)
        {
            base.StartStep(triggerScreen, onBoardingGuide, tutorial);
            var screen = (_Scripts.Screens.CardManagmentScreen) triggerScreen;
            var target = screen.CardsSelector.CardNavigation.SpellButton;
            SetTarget(target.GetComponent<RectTransform>());
            // The guide comes from the parameter here, not from the onBoarding field.
            SetDescription(onBoardingGuide, target.gameObject);
        }

        /// <inheritdoc />
        protected override void OnTargetClick(object sender, RectTransform e)
        {
            ((_Scripts.Screens.CardManagmentScreen)this.triggerScreen).CardsSelector.CardNavigation.NavigateSpell();
            // Navigation runs before Complete, so the spell list is already requested when the
            // step ends.
            Complete();
        }
    }
}
