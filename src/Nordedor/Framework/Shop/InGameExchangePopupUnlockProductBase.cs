/*
 * A confirmation popup for unlocking an entity by paying an in-game currency. Init stores the
 * product and writes the entity name into the description, the buying currency's icon and the
 * formatted price. BuyClick attempts the purchase and calls the subclass's ShowShop on failure.
 * Unlike the exchange popup, it does not subscribe to the product's bought event.
 */
using Nordedor.Framework.ScreenManager.Base;
using Nordedor.Framework.Shop.ScriptableObjects;
using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Shop
{
    public class InGameUnlockProductPopupParams : ScreenInitParams
    {
        public InGameUnlockProduct Product;
        public string EntityName;
        public int EntityId;
    }

    public abstract class InGameUnlockProductPopup : BasePopupScreen
    {
        /// <summary>
        /// Placeholder 0 receives EntityName from the params.
        /// </summary>
        public string _DescriptionTemplate = "Want to unlock <color=#1DFB00FF>{0}</color>";
        
        public Text _Caption;
        
        public Text _Description;

        public Image _BuyCurrencIcon;

        public Text _BuyCurrencyPrice;

        private InGameUnlockProduct _Product;
        
        public abstract void ShowShop();

        public override void Init(ScreenInitParams initParams)
        {
            var popupProductParams = CheckParams<InGameUnlockProductPopupParams>(initParams);
            _Product = popupProductParams.Product;

            SetDetails(popupProductParams.EntityName);
        }
        
        private void SetDetails(string entityName)
        {
            
            _Description.text = string.Format(_DescriptionTemplate, entityName);
            
            _BuyCurrencIcon.sprite = _Product._BuyingCurrency.Type.Icon;
            // _PriceString gives the price number followed by the currency caption, as
            // InGameProduct formats it.
            _BuyCurrencyPrice.text = _Product._PriceString;
        }

        public void BuyClick()
        {
            // On success InGameProduct has already deducted the price and run Purchased, so only
            // the failure case is handled here.
            if (!_Product.TryToPurchase())
            {
                ShowShop();
            }
        }
        
    }
}
