/*
 * Highlights the info button on the first upgradable unit card and, when it is tapped, forwards a
 * submit event to that button. The card instance is looked up in StartStep and stored in target.
 * GetCardTarget reads the button from it, and OnTargetClick sends the event to it.
 */
using System.Linq;
using _Scripts.Boothstrap;
using _Scripts.UI.FightDetailPopup;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.Core.Singleton;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Tutorial.CardManagmentScreen
{
    public class UnitCardInfoTutorialStep : CardSelectionBase
    {
        private UnitArmyCardPrefab target;

        /// <inheritdoc />
        public override void StartStep(Nordedor.Framework.ScreenManager.ScreenView triggerScreen,
            Nordedor.Framework.TutorialManager.OnBoarding.OnBoardingGuidePrefab onBoardingGuide, Nordedor.Framework.TutorialManager.Tutorial tutorial)
        {
            var screen = (_Scripts.Screens.CardManagmentScreen) triggerScreen;
            // The lookup runs before base.StartStep, so the unit card instance must already exist
            // before the base frame delay.
            target = GetUnitCardPrefab(screen);

            base.StartStep(triggerScreen, onBoardingGuide, tutorial);
        }


        protected override void OnTargetClick(object sender, RectTransform e)
        {
            // The step is completed first, then the real info button receives a submit event as if
            // it had been pressed.
            Complete();
            ExecuteEvents.Execute(target.InfoButton.gameObject, new BaseEventData(EventSystem.current),
                ExecuteEvents.submitHandler);
        }

        protected virtual UnitArmyCardPrefab GetUnitCardPrefab(_Scripts.Screens.CardManagmentScreen cardScreen)
        {
            // First throws InvalidOperationException if no army card is upgradable.
            var card = SingletonMono<GameContext>.Instance.player.GetCardArmy().First(x => x.Card.IsUpgradable);
            return cardScreen.CardsSelector.UnitCards.GetInstance(card);
        }
        protected override Transform GetCardTarget(_Scripts.Screens.CardManagmentScreen cardScreen)
        {
            // Only the info button is highlighted, not the whole card.
            return target.InfoButton.transform;
        }
    }
}
