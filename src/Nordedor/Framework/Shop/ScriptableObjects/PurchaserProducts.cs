/*
 * Asset holding the list of store products configured for the purchaser, edited as a BetterList in
 * the inspector.
 */
using System.Collections.Generic;
using Nordedor.Framework.Core.EditorAtributes;
using UnityEngine;

namespace Nordedor.Framework.Shop.ScriptableObjects
{
    [CreateAssetMenu(fileName = "PurchaserProducts", menuName = "Shop/Purchaser Products Config", order = 1)]
    public class PurchaserProducts : ScriptableObject, IInspectable
    {
        [BetterList("{0}", "_ProductId")]
        public List<ShopProduct> Products;
    }
}
