/*
 * Buy action that unlocks the entity a product names. Products without IUnlockEntityProduct, or
 * with entity id -1, fail without calling UnlockEntity.
 */
using Nordedor.Framework.Shop.Interfaces;

namespace Nordedor.Framework.Shop.ScriptableObjects.BuyActions
{
    public abstract class UnlockEntityBuyAction : BuyAction
    {
        public override bool ProcessPurchase(GameProduct product)
        {
            if (product is IUnlockEntityProduct bundleProduct && bundleProduct.EntityId != -1)
            {
                return UnlockEntity(product, bundleProduct.EntityId);
            }

            return false;
        }

        public abstract bool UnlockEntity(GameProduct product, int entityId);
    }
}
