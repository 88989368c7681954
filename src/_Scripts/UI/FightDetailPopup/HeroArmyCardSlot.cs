/*
 * A card slot that holds army unit cards; all behaviour comes from CardSlot.
 */
using UnityEngine;

namespace _Scripts.UI.FightDetailPopup
{
    public class HeroArmyCardSlot : CardSlot<UnitArmyCardPrefab>
    {
    }
}
