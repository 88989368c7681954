/*
 * Highlights the whole card of the player's hero and selects it when tapped. The card instance is
 * looked up in StartStep and stored in target. GetCardTarget and OnTargetClick both use it.
 */
using _Scripts.Boothstrap;
using _Scripts.UI.FightDetailPopup;
using Nordedor.Framework.Core.Singleton;
using UnityEngine;

namespace Tutorial.CardManagmentScreen
{
    public class SelectHeroCardTutorialStep : CardSelectionBase
    {
        private HeroCardPrefab target;

        /// <inheritdoc />
        public override void StartStep(Nordedor.Framework.ScreenManager.ScreenView triggerScreen,
            Nordedor.Framework.TutorialManager.OnBoarding.OnBoardingGuidePrefab onBoardingGuide, Nordedor.Framework.TutorialManager.Tutorial tutorial)
        {
            var screen = (_Scripts.Screens.CardManagmentScreen) triggerScreen;
            // This runs before base.StartStep, so the hero card instance must exist before the
            // base frame delay.
            target = GetSpellCardPrefab(screen);

            base.StartStep(triggerScreen, onBoardingGuide, tutorial);
        }

        /// <inheritdoc />
        protected override void OnTargetClick(object sender, RectTransform e)
        {
            // Select runs before Complete, so the card is already selected when the step ends.
            target.Select();
            Complete();
        }

        protected virtual HeroCardPrefab GetSpellCardPrefab(_Scripts.Screens.CardManagmentScreen cardScreen)
        {
            var hero = SingletonMono<GameContext>.Instance.player.PlayerHero;
            return cardScreen.CardsSelector.HeroCards.GetInstance(hero);
        }

        /// <inheritdoc />
        protected override Transform GetCardTarget(_Scripts.Screens.CardManagmentScreen cardScreen)
        {
            // The whole card is highlighted, not one of its buttons.
            return target.transform;
        }
    }
}
