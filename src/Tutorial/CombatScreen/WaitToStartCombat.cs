/*
 * Ends the step on the first unit change reported by the combat state machine. Unlike the other
 * waiting steps, it does not hide the guide. Its empty click handlers mean that taps do not end
 * it.
 */
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.TutorialManager;
using UnityEngine;

namespace Tutorial.CombatScreen
{
    public class WaitToStartCombat : TutorialStep
    {
        /// <inheritdoc />
        public override void StartStep(Nordedor.Framework.ScreenManager.ScreenView triggerScreen,
            Nordedor.Framework.TutorialManager.OnBoarding.OnBoardingGuidePrefab onBoardingGuide, Nordedor.Framework.TutorialManager.Tutorial tutorial)
        {
            base.StartStep(triggerScreen, onBoardingGuide, tutorial);
            var combatScreen = (global::_Scripts.UI.CombatScreen.CombatScreen)triggerScreen;
            combatScreen.CombatStateMachine.UnitChanged += UnitPlaying;
        }

        private void UnitPlaying(object sender, ICombatStateMachine e)
        {
            // Any unit change counts, whichever player it belongs to. The handler unsubscribes
            // before Complete, so it fires once only.
            e.UnitChanged -= UnitPlaying;
            Complete();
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
