using System;
using Nordedor.Framework.Shop.ScriptableObjects.BuyActions;
using UnityEngine;

namespace Nordedor.Framework.Shop.ScriptableObjects
{
    /// <summary>
    /// Base asset for every purchasable product, holding display data and an optional BuyAction.
    /// The default TryToPurchase always fails; InGameProduct overrides it. Purchased runs the
    /// BuyAction and raises OnProductBought only when that action succeeds. Without a BuyAction it
    /// returns true and raises no event.
    /// </summary>
    public abstract class GameProduct : ScriptableObject
    {
        public string _ProductId;

        public string _ProductName;
        
        public string _ProductDescription;

        public Sprite _ProductIcon;

        public BuyAction _BuyAction;
        

        /// <summary>
        /// The empty lambda keeps the event non-null, so Purchased can invoke it with no
        /// subscribers.
        /// </summary>
        public event EventHandler<GameProductEventArgs> OnProductBought = (a, b) => { };

        public abstract string _PriceString
        {
            get;
        }

        public virtual bool TryToPurchase()
        {
            // Products that do not override this can never be bought by TryToPurchase.
            return false;
        }

        /// <summary>
        /// Only a store product goes through the purchaser; any other is bought as without one.
        /// </summary>
        public virtual bool TryToPurchase(IPurchaser controller)
        {
            return TryToPurchase();
        }

        public virtual bool Purchased()
        {
            if (_BuyAction != null)
            {
                // A false result from the action returns false and skips the event.
                if (_BuyAction.ProcessPurchase(this))
                {
                    OnProductBought(this, new GameProductEventArgs{ Product = this});
                    return true;
                }
                
                return false;
            }

            return true;
        }
    }
}
