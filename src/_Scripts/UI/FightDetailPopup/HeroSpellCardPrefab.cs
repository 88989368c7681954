/*
 * Shows a spell card with the base card display plus the mana cost for the spell's current level.
 */
using _Scripts.Cards.Spells;
using TMPro;
using UnityEngine;

namespace _Scripts.UI.FightDetailPopup
{
    public class HeroSpellCardPrefab : CardBasePrefab<HeroesSpellCard>
    {
        public TextMeshProUGUI ManaCost;
        public void SetSpellCard(HeroesSpellCard card)
        {
            SetCard(card);
            this.ManaCost.text = ((SpellCard)card.Card).GetCardStats(card.CardStats.Level).ManaCost.ToString();
        }
    }
}
