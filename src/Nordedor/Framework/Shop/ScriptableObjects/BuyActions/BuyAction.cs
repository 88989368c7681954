/*
 * Asset that grants a bought product's contents, returning whether it succeeded.
 */
using UnityEngine;

namespace Nordedor.Framework.Shop.ScriptableObjects.BuyActions
{
    public abstract class BuyAction : ScriptableObject
    {
        public abstract bool ProcessPurchase(GameProduct product);
    }
}
