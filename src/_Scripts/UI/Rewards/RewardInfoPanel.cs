/*
 * Fills a reward preview panel from a list of reward type counts. One pass sends currency types to
 * the shared currency row and sums the min and max amounts of card types into a range label. The
 * panel then rebuilds its icons. Decorations of entries with a guaranteed amount go to the sure
 * panel. Those of entries that may drop nothing go to the possible panel, faded. Icons created
 * here are tracked so that the next Create destroys them first.
 */
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.MetaRewards;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace _Scripts.UI.Rewards
{
    public class RewardInfoPanel : MonoBehaviour
    {
        public RewardTypeCountRow CurrencyRewardRow;

        public TextMeshProUGUI CardsLabel;

        public Transform SureCardTypesPanel;
        public Transform PossibleCardTypesPanel;

        public Image CarTypePrefab;
        public List<RewardType> CurrencyReards;
        public List<RewardType> CardRewards;

        private List<GameObject> graphics = new List<GameObject>();

        public void Create(List<RewardTypeCount> objectsToSetup)
        {
            // Entries with a positive minimum, of any type, count as guaranteed.
            var cardTypes = objectsToSetup.Where(x => x.MinAmount > 0).ToList();
            int min = 0, max = 0;
            foreach (var r in objectsToSetup)
            {
                if (CurrencyReards.Contains(r.Type))
                {
                    // Each matching currency entry overwrites the same row, so only the last one
                    // in the list stays visible.
                    CurrencyRewardRow.SetRewardCount(r);
                }

                if (CardRewards.Contains(r.Type))
                {
                    min += r.MinAmount;
                    max += r.MaxAmount;
                }
            }

            // Card types 1-3 and 2-2 add up to "3 - 5". Equal sums show a single number, and no
            // card types show "0".
            CardsLabel.text = min != max ? $"{min} - {max}" : max.ToString();

            // Destroys the previous call's icons so that repeated calls do not pile up images.
            ClearTypes();

            foreach (var cardType in cardTypes.SelectMany(x => x.Decorations).Distinct())
            {
                var image = Object.Instantiate(CarTypePrefab, SureCardTypesPanel);
                cardType.Decorate(image);
                graphics.Add(image.gameObject);
            }

            // Possible entries have a zero minimum and an Id not shared with any guaranteed entry.
            // Distinct removes repeated decorations within each panel.
            foreach (var cardType in objectsToSetup.Where(x =>
                x.MinAmount == 0 && cardTypes.All(c => c.Id != x.Id)).SelectMany(x => x.Decorations)
                .Distinct())
            {
                var image = Object.Instantiate(CarTypePrefab, PossibleCardTypesPanel);
                cardType.Decorate(image);
                // Keeps the decorated RGB and sets alpha to 0.35 to show that these rewards are
                // not certain.
                image.color = new Color(image.color.r, image.color.g, image.color.b, .35f);
                graphics.Add(image.gameObject);
            }
        }

        private void ClearTypes()
        {
            foreach (var gameObject in graphics)
            {
                Destroy(gameObject);
            }

            graphics.Clear();
        }
    }
}
