/*
 * Base tile for shop offers: SetPrice writes the caption and cost and wires the buy button to the
 * virtual BuyClick, which subclasses override.
 */
using System;
using Nordedor.Framework.Currencies;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace _Scripts.UI.Shop
{
    public class OfferDetail : MonoBehaviour
    {
        public     Button          BuyButton;
        public     TextMeshProUGUI Caption;
        public     Image           CostIcon;
        public     TextMeshProUGUI CostText;
        
        public void SetPrice(CurrencyChange cost, string caption)
        {
            Caption.text = caption;
            CostIcon.sprite = cost.Currency.Type.Icon;
            CostText.text = cost.Value.ToString();
            // The cost turns red when the held amount is below the cost, for example 80 held
            // against a cost of 100.
            CostText.color = cost.Currency.Value >= cost.Value ? Color.white : Color.red;
            
            
            // Clearing the listeners first stops repeated SetPrice calls from stacking handlers,
            // so one click calls BuyClick once.
            BuyButton.onClick.RemoveAllListeners();
            BuyButton.onClick.AddListener(BuyClick);
        }
        
        public virtual void BuyClick()
        {
            
        }
    }
}
