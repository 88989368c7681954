/*
 * Waits invisibly until any unit of player 0 becomes the current playing unit, then ends the step.
 * The guide is hidden, refreshed and deactivated before the step subscribes to UnitChanged. The
 * empty click handlers leave the turn change as the only way to end the step.
 */
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.TutorialManager;
using UnityEngine;

namespace Tutorial.CombatScreen
{
    public class WaitOnPlayerTurn : TutorialStep
    {
        /// <inheritdoc />
        public override void StartStep(Nordedor.Framework.ScreenManager.ScreenView triggerScreen,
            Nordedor.Framework.TutorialManager.OnBoarding.OnBoardingGuidePrefab onBoardingGuide, Nordedor.Framework.TutorialManager.Tutorial tutorial)
        {
            base.StartStep(triggerScreen, onBoardingGuide, tutorial);
            var combatScreen = (global::_Scripts.UI.CombatScreen.CombatScreen)triggerScreen;
            onBoardingGuide.SetAlpha(0f);
            onBoardingGuide.Refresh();
            onBoardingGuide.gameObject.Deactivate();
            combatScreen.CombatStateMachine.UnitChanged += UnitPlaying;
        }

        private void UnitPlaying(object sender, ICombatStateMachine e)
        {
            // Unit changes for other players are ignored and the subscription stays.
            if (e.CurrentPlayingUnit.PlayerNumber == 0)
            {
                // The handler unsubscribes first, so later unit changes cannot call Complete
                // again.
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
