/*
 * Shows a unit card's stats at the card's level and the template's faction; the card is cast
 * through object to UnitCard, which throws if it is another type.
 */
using _Scripts.Cards;
using _Scripts.Units;
using UnityEngine;

namespace _Scripts.UI.Common
{
    public class UnitCardInfoPanel : MonoBehaviour
    {
        public UnitStatsPanel UnitStats;
        public FractionHeader Fraction;
        
        public void SetCard(IHeroesCard card, UnitTemplateCard templateCard)
        {
            UnitStats.SetStats(((UnitCard) (object) card.Card).GetCardStats(card.CardStats.Level));
            Fraction.SetFraction(templateCard.UnitFraction);
        }
    }
}
