/*
 * Store product whose type is set to NonConsumable in its constructor, so a newly created asset
 * starts with that type.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace Nordedor.Framework.Shop.ScriptableObjects
{
    [CreateAssetMenu(fileName = "ShopProduct", menuName = "Shop/Non Consumable Product", order = 1)]
    public class NonConsumableShopProduct : ShopProduct
    {
        public NonConsumableShopProduct()
        {
            _ProductType = ProductType.NonConsumable;
        }
    }
}
