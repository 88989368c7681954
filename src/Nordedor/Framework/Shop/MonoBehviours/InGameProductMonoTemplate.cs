/*
 * Card for products priced in game currency. After the base fill, it shows the buying currency's
 * icon and writes the numeric price over the price text. Unlike the base, it does not check these
 * widgets, so both must be assigned.
 */
using TMPro;
using Nordedor.Framework.Shop.ScriptableObjects;
using UnityEngine.UI;

namespace Nordedor.Framework.Shop.MonoBehviours
{
    public class InGameProductMonoTemplate<T> : GenericProductMonoTemplate<T> where T : InGameProduct
    {
        public Image _BuingCurrencyImage;

        protected override void FillDetails()
        {
            base.FillDetails();
            _BuingCurrencyImage.sprite = _Product._BuyingCurrency.Icon;
            _ProductPrice.text = _Product._Price.ToString();
        }
    }
}
