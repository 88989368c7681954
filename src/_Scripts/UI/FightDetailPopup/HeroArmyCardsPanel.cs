/*
 * The row of army unit slots, typed for HeroArmyCardSlot and UnitArmyCardPrefab; all behaviour is
 * inherited.
 */
using _Scripts.Cards;
using _Scripts.Data;
using _Scripts.Players;
using Nordedor.Framework.Components.Panels;
using UnityEngine;

namespace _Scripts.UI.FightDetailPopup
{
    public class HeroArmyCardsPanel : SlotsPanel<HeroArmyCardSlot, UnitArmyCardPrefab>
    {
    }
}
