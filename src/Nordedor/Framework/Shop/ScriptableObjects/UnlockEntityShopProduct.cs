/*
 * Non-consumable store product that names an entity to unlock through EntityId, which
 * UnlockEntityBuyAction reads, treating -1 as no entity.
 */
using Nordedor.Framework.Shop.Interfaces;
using UnityEngine;

namespace Nordedor.Framework.Shop.ScriptableObjects
{
    [CreateAssetMenu(fileName = "UnlockEntityShopProduct", menuName = "Shop/Unlockable Product", order = 2)]
    public class UnlockEntityShopProduct : NonConsumableShopProduct, IUnlockEntityProduct
    {
        private int _entityId;

        public int EntityId
        {
            get => _entityId;
            set => _entityId = value;
        }
    }
}
