/*
 * Highlights the use button on the card of the first ranged unit in the player's army. When it is
 * tapped, the step ends and a submit event is forwarded to that button. The card instance is
 * looked up in StartStep and stored in target, which GetCardTarget and OnTargetClick both read.
 */
using System.Linq;
using _Scripts.Boothstrap;
using _Scripts.UI.FightDetailPopup;
using Nordedor.Framework.Core.Singleton;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Tutorial.CardManagmentScreen
{
    public class UseArcherTutorialStep : CardSelectionBase
    {
        private UnitArmyCardPrefab target;

        /// <inheritdoc />
        public override void StartStep(Nordedor.Framework.ScreenManager.ScreenView triggerScreen,
            Nordedor.Framework.TutorialManager.OnBoarding.OnBoardingGuidePrefab onBoardingGuide, Nordedor.Framework.TutorialManager.Tutorial tutorial)
        {
            var screen = (_Scripts.Screens.CardManagmentScreen) triggerScreen;
            // The guide field is assigned here, ahead of base.StartStep, which receives the same
            // guide.
            this.onBoarding = onBoardingGuide;
            target = GetUnitCardPrefab(screen);

            base.StartStep(triggerScreen, onBoardingGuide, tutorial);
        }

        /// <inheritdoc />
        protected override void OnTargetClick(object sender, RectTransform e)
        {
            // Complete runs before the submit event reaches the real use button.
            Complete();
            ExecuteEvents.Execute(target.UseButton.gameObject, new BaseEventData(EventSystem.current),
                ExecuteEvents.submitHandler);
        }

        protected virtual UnitArmyCardPrefab GetUnitCardPrefab(_Scripts.Screens.CardManagmentScreen cardScreen)
        {
            // First throws InvalidOperationException if the army has no ranged unit.
            var ranged = SingletonMono<GameContext>.Instance.player.PlayerArmy.Army
                .First(x => x.UnitTemplate.UnitType.Ranged);

            // The army card is matched by the card Id on the ranged unit's template. First throws
            // if no army card matches.
            var card = SingletonMono<GameContext>.Instance.player.GetCardArmy()
                .First(x => x.Card.Id == ranged.UnitTemplate.Card.Id);

            return cardScreen.CardsSelector.UnitCards.GetInstance(card);
        }
        /// <inheritdoc />
        protected override Transform GetCardTarget(_Scripts.Screens.CardManagmentScreen cardScreen)
        {
            // Only the use button is highlighted, so only a tap on it counts as a target click.
            return target.UseButton.transform;
        }
    }
}
