/*
 * Highlights the first upgradable unit card and selects it when tapped. The card is looked up
 * inside GetCardTarget, after the base frame delay, and cached in target for OnTargetClick.
 * Subclasses change which card is chosen by overriding GetUnitCardPrefab.
 */
using System.Linq;
using _Scripts.Boothstrap;
using _Scripts.Cards;
using _Scripts.Screens;
using _Scripts.UI.FightDetailPopup;
using Nordedor.Framework.Core.Singleton;
using UnityEngine;

namespace Tutorial.CardManagmentScreen
{
    public class SelectUnitCardTutorialStep : CardSelectionBase
    {
        private UnitArmyCardPrefab target;
        
        /// <inheritdoc />
        protected override void OnTargetClick(object sender, RectTransform e)
        {
            target.Select();
            Complete();
        }

        protected virtual UnitArmyCardPrefab GetUnitCardPrefab(_Scripts.Screens.CardManagmentScreen cardScreen)
        {
            // First throws InvalidOperationException if no army card is upgradable.
            var card = SingletonMono<GameContext>.Instance.player.GetCardArmy().First(x=>x.Card.IsUpgradable);
            return cardScreen.CardsSelector.UnitCards.GetInstance(card);
        }
        /// <inheritdoc />
        protected override Transform GetCardTarget(_Scripts.Screens.CardManagmentScreen cardScreen)
        {
            // The lookup result is cached because OnTargetClick needs the same instance to select
            // it.
            target = GetUnitCardPrefab(cardScreen);
            return target.transform;
        }
    }
}
