/*
 * The spellbook's row of spell slots; all behaviour is inherited from SlotsPanel.
 */
using _Scripts.Cards.Spells;
using Nordedor.Framework.Components.Panels;

namespace _Scripts.UI.FightDetailPopup
{
    public class HeroSpellbookPanel : SlotsPanel<HeroSpellSlot, HeroSpellCardPrefab>
    {

    }
}
