/*
 * Shows a card's upgrade progress as a fill bar and count text, and can also show an upgrade
 * button with its cost.
 */
using _Scripts.Cards;
using TMPro;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.Cards
{
    public class UnitUpgradePanel : MonoBehaviour
    {
        public Image UpgradeFill;
        public TextMeshProUGUI UpgradeText;
        public Button UpgradeButton;
        public TextMeshProUGUI UpgradeButtonCountText;
        public bool ShowUpgradeButton;
        //UNITS
        public void SetUnit(IHeroesCard card)
        {
            UpgradeButton.gameObject.Deactivate();
            // The fill is the count over the cards needed, so 3 of 10 gives 0.3; a fully upgraded
            // card shows a full bar and the bare count.
            UpgradeFill.fillAmount = card.IsFullyUpgraded ?  1 : card.CardStats.Count / (float)card.UpgradeDetails.CardsNeededForNextLevel;
            UpgradeText.text = card.IsFullyUpgraded ? $"{card.CardStats.Count}" : $"{card.CardStats.Count}/{card.UpgradeDetails.CardsNeededForNextLevel}";
            if (ShowUpgradeButton)
            {
                // The button is hidden first, so it appears only when ShowUpgradeButton is set,
                // enough cards are held and the card is upgradable.
                if (card.CardStats.Count >= card.UpgradeDetails.CardsNeededForNextLevel && card.IsUpgradable)
                {
                    UpgradeButton.gameObject.Activate();
                    if (UpgradeButtonCountText != null)
                    {
                        UpgradeButtonCountText.text = card.UpgradeDetails.UpgradeCost.ToString();
                    }
                }
            } 
        }
  }
}
