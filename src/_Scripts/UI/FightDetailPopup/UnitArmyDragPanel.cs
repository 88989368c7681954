/*
 * Binds the generic card drag panel to unit army cards and hero army slots.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using _Scripts.Cards;

namespace _Scripts.UI.FightDetailPopup
{
    public class UnitArmyDragPanel : CardDragPanel<UnitArmyCardPrefab, HeroArmyCardSlot, HeroArmyCardsPanel>
    {
    }
}
