/*
 * Shows one card slot of the shop grid. SetCard shows the header, rarity, price and count of an
 * offer, SetLocked swaps between the card and a lock panel, and Click raises OnClick with the slot
 * itself. Refresh redraws only the price and count, so a change to the purchased flag shows
 * without rebuilding the header.
 */
using System;
using _Scripts.Shop;
using _Scripts.UI.Cards;
using TMPro;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.Shop
{
    public class CardPurchaseSlot : MonoBehaviour
    {
        public UnitCardsHeader CardHeader;
        public TextMeshProUGUI PriceText;
        public TextMeshProUGUI RarityText;
        public TextMeshProUGUI CountText;
        public Image           CurrencyIcon;
        public Transform       LockedPanel;
        public TextMeshProUGUI LockedLevelText;
        
        /// <summary>
        /// Holds the last offer passed to SetCard; Refresh does nothing while it is null.
        /// </summary>
        public ShopCardOffer Offer;
        
        public TextMeshProUGUI UnlockCostText;
        public int UnlockCost;

        public bool Locked;

        public event EventHandler<CardPurchaseSlot> OnClick;

        public void SetCard(ShopCardOffer ofefer)
        {
            Offer = ofefer;
            CardHeader.SetCard(ofefer.Card.Card, ofefer.Card.CardStats);
            RarityText.text = ofefer.Card.Card.Rarity.Label.Value;
            RarityText.color = ofefer.Card.Card.Rarity.Color;    
            
            SetTexts(ofefer);
            
            CurrencyIcon.sprite = ofefer.Cost.Currency.Type.Icon;
        }

        private void SetTexts(ShopCardOffer ofefer)
        {
            // A purchased offer shows a label instead of a price and hides the currency icon. The
            // else branch shows the icon again when the slot is reused.
            if (ofefer.Purchased)
            {
                PriceText.text = "Purchased";
                CurrencyIcon.gameObject.Deactivate();
            }
            else
            {
                CurrencyIcon.gameObject.Activate();
                PriceText.text = ofefer.Cost.Value.ToString();
            }

            CountText.text = ofefer.Count.ToString();
        }

        public void Refresh()
        {
            if (Offer != null)
            {
                SetTexts(Offer);
            }
        }

        public void SetLocked(bool locked, int unlockLevlel = 0, int unlockCost = 0)
        {
            Locked = locked;
            UnlockCost = unlockCost;
            LockedPanel.gameObject.SetActive(locked);
            CardHeader.gameObject.SetActive(!locked);

            // The lock texts are written only when the level is above zero, so a call with default
            // arguments leaves the earlier texts in place.
            if (unlockLevlel > 0)
            {
                LockedLevelText.text = $"Unlock at arena {unlockLevlel}";
                UnlockCostText.text = unlockCost.ToString();
            }
        }

        /// <summary>
        /// Passes the slot as both sender and argument, so handlers read Offer and Locked from it.
        /// </summary>
        public void Click() => OnClick?.Invoke(this, this);
    }
}
