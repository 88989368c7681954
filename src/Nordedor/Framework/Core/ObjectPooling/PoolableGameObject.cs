/*
 * A MonoBehaviour tagged with an item-type string; _destroy returns it to GameObjectPool under
 * that type when a pool exists, and otherwise destroys the object.
 */
using UnityEngine;

namespace Nordedor.Framework.Core.ObjectPooling
{
    public class PoolableGameObject : MonoBehaviour
    {

        public string _itemType { get; private set; }
        public void _init(string itemType)
        {
            _itemType = itemType;
        }

        public virtual void _destroy()
        {
            if (GameObjectPool.Instance)
            {
                GameObjectPool.Instance._push(this);
            }
            else Destroy(gameObject);
        }
    }
}
