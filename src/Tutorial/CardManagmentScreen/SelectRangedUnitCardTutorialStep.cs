/*
 * Overrides the unit-card lookup so that the selected card belongs to the first ranged unit in the
 * player's army.
 */
using System.Linq;
using _Scripts.Boothstrap;
using _Scripts.UI.FightDetailPopup;
using Nordedor.Framework.Core.Singleton;
using UnityEngine;

namespace Tutorial.CardManagmentScreen
{
    public class SelectRangedUnitCardTutorialStep:SelectUnitCardTutorialStep
    {
        /// <inheritdoc />
        protected override UnitArmyCardPrefab GetUnitCardPrefab(_Scripts.Screens.CardManagmentScreen cardScreen)
        {
            // First throws InvalidOperationException if the army has no ranged unit.
            var ranged = SingletonMono<GameContext>.Instance.player.PlayerArmy.Army
                .First(x => x.UnitTemplate.UnitType.Ranged);

            // The army card is matched by the card Id on that unit's template.
            var card = SingletonMono<GameContext>.Instance.player.GetCardArmy()
                .First(x => x.Card.Id == ranged.UnitTemplate.Card.Id);
            return cardScreen.CardsSelector.UnitCards.GetInstance(card);
        }
    }
}
