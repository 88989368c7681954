/*
 * Handles drag-and-drop of hero spell cards into spellbook slots, using CardDragPanel unchanged.
 */
using _Scripts.Cards.Spells;
using _Scripts.Players;
using Nordedor.Framework.Components.Panels;

namespace _Scripts.UI.FightDetailPopup
{
    public class HeroSpellDragPanel :  CardDragPanel<HeroSpellCardPrefab, HeroSpellSlot, HeroSpellbookPanel>
    {
    }
}
