/*
 * Writes a card's level as text, showing MAX once the card is at or past the upgrade cap.
 */
using TMPro;
using UnityEngine;
using _Scripts.Cards;

namespace _Scripts.UI.Cards
{
    public class UnitLevelPanel : MonoBehaviour
    {
        public TextMeshProUGUI LevelText;

        public void SetLevel(IHeroesCard card)
        {
            if (card.CardStats.Level >= card.UpgradeDetails.MaxLevel)
            {
                LevelText.text = $"MAX";
            }
            else
            {
                LevelText.text = $"{GetLevel(card)}";
            }
        }
        
        public void SetLevel(int level)
        {
            LevelText.text = $"{level}";
        }
        
        /// <summary>
        /// Rarity value plus card level minus one: rarity 3 at level 1 shows 3, and at level 4 it
        /// shows 6.
        /// </summary>
        public static int GetLevel(IHeroesCard card)
        {
            return card.Card.Rarity.Value + card.CardStats.Level - 1;
        }
    }
}
