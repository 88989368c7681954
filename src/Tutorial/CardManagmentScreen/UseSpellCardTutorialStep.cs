/*
 * Highlights the use button on the first card in the player's spell book and, when it is tapped,
 * calls the card's UseClick before ending the step. The card instance is looked up in StartStep
 * and stored in target. GetCardTarget and OnTargetClick both read it.
 */
using System.Linq;
using _Scripts.Boothstrap;
using _Scripts.Cards.Spells;
using _Scripts.UI.FightDetailPopup;
using Nordedor.Framework.Core.Singleton;
using UnityEngine;

namespace Tutorial.CardManagmentScreen
{
    public class UseSpellCardTutorialStep : CardSelectionBase
    {
        private HeroSpellCardPrefab target;

        /// <inheritdoc />
        public override void StartStep(Nordedor.Framework.ScreenManager.ScreenView triggerScreen,
            Nordedor.Framework.TutorialManager.OnBoarding.OnBoardingGuidePrefab onBoardingGuide, Nordedor.Framework.TutorialManager.Tutorial tutorial)
        {
            var screen = (_Scripts.Screens.CardManagmentScreen) triggerScreen;
            // The lookup runs before base.StartStep, so the spell card instance must exist before
            // the base frame delay.
            target = GetSpellCardPrefab(screen);

            base.StartStep(triggerScreen, onBoardingGuide, tutorial);
        }

        /// <inheritdoc />
        protected override void OnTargetClick(object sender, RectTransform e)
        {
            // UseClick runs before Complete, so the card's use action starts while the step is
            // still active.
            target.UseClick();
            Complete();
        }

        protected virtual HeroSpellCardPrefab GetSpellCardPrefab(_Scripts.Screens.CardManagmentScreen cardScreen)
        {
            // First throws InvalidOperationException if the spell book is empty.
            var spell = SingletonMono<GameContext>.Instance.player.GetCardSpellBook().First();
            return cardScreen.CardsSelector.SpellCards.GetInstance(spell);
        }

        protected override Transform GetCardTarget(_Scripts.Screens.CardManagmentScreen cardScreen)
        {
            return target.UseButton.transform;
        }
    }
}
