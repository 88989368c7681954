/*
 * A card slot that holds hero spell cards; all behaviour comes from CardSlot.
 */
using UnityEngine;

namespace _Scripts.UI.FightDetailPopup
{
    public class HeroSpellSlot : CardSlot <HeroSpellCardPrefab>
    {
    }
}
