/*
 * Base for products paid with a game currency rather than through a store. TryToPurchase checks
 * the balance, deducts the price and then runs Purchased.
 */
using Nordedor.Framework.Currencies.ScriptableObjects;

namespace Nordedor.Framework.Shop.ScriptableObjects
{
    public abstract class InGameProduct : GameProduct
    {
        public GameCurrency _BuyingCurrency;

        public int _Price;

        /// <summary>
        /// A price of 50 gives "50 " followed by the currency's caption.
        /// </summary>
        public override string _PriceString
        {
            get { return string.Format("{0} {1}", _Price, _BuyingCurrency.GetCaption()); }
        }

        public override bool TryToPurchase()
        {
            // The second argument tags the check with the product name, such as "Buy_" plus
            // _ProductName.
            if (_BuyingCurrency.HasEnought(_Price, "Buy_" + _ProductName))
            {
                // Deducts before Purchased, so with a balance of 120 and a price of 50 the
                // BuyAction sees 70.
                _BuyingCurrency.Value -= _Price;
                
                Purchased();

                // Purchased's result is not used; true here only means the currency was deducted.
                return true;
            }

            return false;
        }
    }
}
