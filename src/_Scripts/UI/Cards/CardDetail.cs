/*
 * Shows one card's header, level and description, with one overload for each kind of card.
 */
using TMPro;
using Nordedor.Framework.MetaCards;
using UnityEngine;
using _Scripts.Cards;

namespace _Scripts.UI.Cards
{
    public class CardDetail : MonoBehaviour
    {
        public UnitCardsHeader CardHeader;
        public UnitLevelPanel LevelPanel;
        public TextMeshProUGUI Description;
        /// <summary>
        /// For an owned card, the header gets the card's dynamic stats, and the level panel shows
        /// MAX or the derived level.
        /// </summary>
        public void SetCard(IHeroesCard card)
        {
            CardHeader.SetCard(card.Card, card.CardStats);
            LevelPanel.SetLevel(card);
            Description.text = card.Card.Description;
        }
        /// <summary>
        /// For a card without stats, the level shown is just the rarity value, and the header keeps
        /// its old level and count text.
        /// </summary>
        public void SetCard(IGameCard card)
        {
            CardHeader.SetCard(card);
            LevelPanel.SetLevel(card.Rarity.Value);
            Description.text = card.Description;
        }
    }
}
