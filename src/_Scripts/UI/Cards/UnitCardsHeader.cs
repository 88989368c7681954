/*
 * Fills a card header from a card and, if given, its dynamic stats, and every visual reference is
 * optional.
 */
using TMPro;
using Nordedor.Framework.MetaCards;
using UnityEngine;
using UnityEngine.UI;
using _Scripts.Cards;

namespace _Scripts.UI.Cards
{
    public class UnitCardsHeader : MonoBehaviour
    {
        public TextMeshProUGUI Caption;
        public Image TypeIcon;
        public Image UnitIcon;
        public Image[] RarityColored;
        public TextMeshProUGUI CardLevel, CardCount;

        /// <summary>
        /// card must not be null, because its name, icons and rarity are read without a check.
        /// </summary>
        public void SetCard(IGameCard card, IGameCardDynamicStats stats = null)
        {
            if (Caption != null)
            {
                Caption.text = card.Name;
            }
            if (TypeIcon != null)
            {
                TypeIcon.sprite = card.TypeIcon;
            }
            if (UnitIcon != null)
            {
                UnitIcon.sprite = card.Icon;
            }
            // Without stats, the level and count texts keep whatever they showed before.
            if (stats != null)
            {
                if (CardLevel != null)
                {
                    CardLevel.text = stats.Level.ToString();
                }

                if (CardCount != null)
                {
                    CardCount.text = stats.Count.ToString();
                }
            }

            // Every assigned image in RarityColored gets the rarity color, and null entries are
            // skipped.
            if (RarityColored != null)
            {
                foreach (var image in RarityColored)
                {
                    if (image != null)
                    {
                        image.color = card.Rarity.Color;
                    }
                }
            }
        }
    }
}
