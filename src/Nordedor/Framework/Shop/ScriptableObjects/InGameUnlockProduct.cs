/*
 * An in-game product that unlocks an entity chosen by id, with EntityId exposed through
 * IUnlockEntityProduct.
 */
using Nordedor.Framework.Shop.Interfaces;
using UnityEngine;

namespace Nordedor.Framework.Shop.ScriptableObjects
{
    [CreateAssetMenu(fileName = "InGameUnlockProduct", menuName = "Ingame Shop/InGame Unlock Product")]
    public class InGameUnlockProduct : InGameProduct, IUnlockEntityProduct
    {
        /// <summary>
        /// A private field without SerializeField is not saved by Unity, so the id exists only at
        /// runtime.
        /// </summary>
        private int _entityId;
        public int EntityId
        {
            get { return _entityId; }
            set { _entityId = value; }
        }
    }
}
