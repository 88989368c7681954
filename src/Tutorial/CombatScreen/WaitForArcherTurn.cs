/*
 * Waits invisibly until the current playing unit is a ranged unit of player 0, then ends the step.
 * StartStep subscribes to UnitChanged, then hides, refreshes and deactivates the guide. The empty
 * click handlers mean that taps never end this step.
 */
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.TutorialManager;
using UnityEngine;

namespace Tutorial.CombatScreen
{
    public class WaitForArcherTurn : TutorialStep
    {

        
        /// <inheritdoc />
        public override void StartStep(Nordedor.Framework.ScreenManager.ScreenView triggerScreen,
            Nordedor.Framework.TutorialManager.OnBoarding.OnBoardingGuidePrefab onBoardingGuide, Nordedor.Framework.TutorialManager.Tutorial tutorial)
        {
            base.StartStep(triggerScreen, onBoardingGuide, tutorial);
            var combatScreen = (global::_Scripts.UI.CombatScreen.CombatScreen) triggerScreen;
            combatScreen.CombatStateMachine.UnitChanged += UnitPlaying;
            onBoardingGuide.SetAlpha(0f);
            onBoardingGuide.Refresh();
            onBoardingGuide.gameObject.Deactivate();
        }

        private void UnitPlaying(object sender, ICombatStateMachine e)
        {
            // Every unit change is checked. Any other unit leaves the subscription in place for
            // the next change.
            if (e.CurrentPlayingUnit.PlayerNumber == 0 && e.CurrentPlayingUnit.UnitType.Ranged)
            {
                // The handler unsubscribes before Complete, so a later unit change cannot complete
                // the step a second time.
                e.UnitChanged -= UnitPlaying;
                Complete();
            }
        }

        /// <inheritdoc />
        protected override void OnTargetClick(object sender, RectTransform e)
        {
        }

        /// <inheritdoc />
        protected override void OnOutsideClick(object sender, RectTransform e)
        {
        }
    }
}
