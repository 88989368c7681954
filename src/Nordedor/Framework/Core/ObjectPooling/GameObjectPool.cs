/*
 * Keeps spare PoolableGameObject instances in one list per item-type string in m_poolDict. _push
 * files an object under its _itemType, parents it under the pool and moves it to the origin.
 * _hasType reports whether a type has a spare, and _pop hands back the oldest one without
 * reparenting or reactivating it. Instance is assigned in Awake, so the pool can only be reached
 * after it has awoken.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Nordedor.Framework.Core.ObjectPooling
{
    public class GameObjectPool : MonoBehaviour
    {
        public Dictionary<string, List<PoolableGameObject>> m_poolDict;


        public static GameObjectPool Instance;

        private void Awake()
        {
            Instance = this;
            m_poolDict = new Dictionary<string, List<PoolableGameObject>>();
        }

        void Start()
        {
            // Deactivating the pool's own object hides every pushed object, because each one is
            // parented under it.
            gameObject.SetActive(false);
        }

        public bool _hasType(string type)
        {
            if (!m_poolDict.ContainsKey(type))
            {
                m_poolDict.Add(type, new List<PoolableGameObject>());
            }

            if (m_poolDict[type].Count == 0)
            {
                return false;
            }
            return true;
        }


        public void _push(PoolableGameObject tile)
        {

            if (!m_poolDict.ContainsKey(tile._itemType))
            {
                m_poolDict.Add(tile._itemType, new List<PoolableGameObject>());
            }
            var pool = m_poolDict[tile._itemType];
            pool.Add(tile);
            tile.gameObject.transform.SetParent(transform);
            tile.gameObject.transform.position = new Vector3(0, 0, 0);
        }

        public PoolableGameObject _pop(string type)
        {
            if (!m_poolDict.ContainsKey(type))
            {
                m_poolDict.Add(type, new List<PoolableGameObject>());
            }

            var pool = m_poolDict[type];

            // Takes the oldest pushed entry, so the list must hold at least one; _hasType is the
            // check for that.
            var tile = pool[0];
            pool.RemoveAt(0);
            return tile;
        }

    }
}
