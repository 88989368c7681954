/*
 * Highlights the info button on the player hero's card and, when it is tapped, forwards a submit
 * event to that button. The hero card instance is looked up in StartStep and stored in target.
 * GetCardTarget and OnTargetClick both read that stored instance.
 */
using _Scripts.Boothstrap;
using _Scripts.UI.FightDetailPopup;
using Nordedor.Framework.Core.Singleton;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Tutorial.CardManagmentScreen
{
    public class HeroCardInfoTutorialStep : CardSelectionBase
    {
        private HeroCardPrefab target;

        /// <inheritdoc />
        public override void StartStep(Nordedor.Framework.ScreenManager.ScreenView triggerScreen,
            Nordedor.Framework.TutorialManager.OnBoarding.OnBoardingGuidePrefab onBoardingGuide, Nordedor.Framework.TutorialManager.Tutorial tutorial)
        {
            var screen = (_Scripts.Screens.CardManagmentScreen) triggerScreen;
            // The lookup runs before base.StartStep and its frame delay, so the hero card instance
            // must already exist at this point.
            target = GetSpellCardPrefab(screen);

            base.StartStep(triggerScreen, onBoardingGuide, tutorial);
        }


        protected override void OnTargetClick(object sender, RectTransform e)
        {
            Complete();
            // Complete runs first, then a submit event is sent to the real info button so that its
            // own handler reacts as if it had been pressed.
            ExecuteEvents.Execute(target.InfoButton.gameObject, new BaseEventData(EventSystem.current),
                ExecuteEvents.submitHandler);
        }

        protected virtual HeroCardPrefab GetSpellCardPrefab(_Scripts.Screens.CardManagmentScreen cardScreen)
        {
            // The hero comes from the player held by the GameContext singleton.
            var hero = SingletonMono<GameContext>.Instance.player.PlayerHero;
            return cardScreen.CardsSelector.HeroCards.GetInstance(hero);
        }
        protected override Transform GetCardTarget(_Scripts.Screens.CardManagmentScreen cardScreen)
        {
            return target.InfoButton.transform;
        }
    }
}
