/*
 * Hands out PoolableGameObject instances by identifier. A pooled one from GameObjectPool is used
 * when available; otherwise one is loaded through LoadResourcesCache and given the identifier
 * through _init. Both overloads then set the parent and call Activate. The first uses the first
 * Canvas found, and the second uses a given parent and local position. If loading yields null,
 * they log and return null.
 */
using Nordedor.Framework.Core.Cashe;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;

namespace Nordedor.Framework.Core.ObjectPooling
{
    public static class PoolableGameObjectFactory
    {
        /// <summary>
        /// The cast to T throws when the pooled object for this identifier is of another type. A
        /// loaded object must carry a T component. The scene needs a Canvas, because
        /// FindObjectOfType&lt;Canvas&gt; supplies the parent.
        /// </summary>
        public static T GetInstance<T>(string identifier) where T : PoolableGameObject
        {
            T newPoolableGameObject = null;

            // pokud mžu ze seznamu tak beru ze seznamu
            if (GameObjectPool.Instance && GameObjectPool.Instance._hasType(identifier))
            {
                // get instemce z poolu
                newPoolableGameObject = (T) GameObjectPool.Instance._pop(identifier);
            }
            // pokud ne tage se naloadovat z 
            else
            {
                var tempGO = LoadResourcesCache.Instance.LoadAndInit<GameObject>(identifier);

                if (tempGO != null)
                {
                    newPoolableGameObject = tempGO.GetComponent<T>();
                    // nastaveni identifikatoru
                    newPoolableGameObject._init(identifier);
                }
                else
                {
                    Debug.Log("resource can not be laoded prefabID:" + identifier);
                    return null;
                }
            }
            // najits parenta
            var tempCanvasGO = GameObject.FindObjectOfType<Canvas>().gameObject;
            // HOTFIX pridava se parent gameobject
            newPoolableGameObject.gameObject.transform.SetParent(tempCanvasGO.transform);

            // show gameobject
            newPoolableGameObject.gameObject.Activate();

            return newPoolableGameObject;
        }

        public static T GetInstance<T>(string identifier, Transform parent, Vector3 localPosition) where T : PoolableGameObject
        {
            T newPoolableGameObject = null;

            // pokud mžu ze seznamu tak beru ze seznamu
            if (GameObjectPool.Instance && GameObjectPool.Instance._hasType(identifier))
            {
                // get instemce z poolu
                newPoolableGameObject = (T) GameObjectPool.Instance._pop(identifier);
            }
            // pokud ne tage se naloadovat z 
            else
            {
                var tempGO = LoadResourcesCache.Instance.LoadAndInit<GameObject>(identifier);

                if (tempGO != null)
                {
                    // The loaded object is deactivated first, so it shows only when Activate runs,
                    // after it has been moved under parent.
                    tempGO.Deactivate();

                    newPoolableGameObject = tempGO.GetComponent<T>();
                    // nastaveni identifikatoru
                    newPoolableGameObject._init(identifier);
                }
                else
                {
                    Debug.Log("resource can not be laoded prefabID:" + identifier);
                    return null;
                }
            }
            // najits parenta
            newPoolableGameObject.gameObject.transform.SetParent(parent);
            // SetParent keeps the world position, so localPosition is set afterwards to place the
            // object relative to parent.
            newPoolableGameObject.gameObject.transform.localPosition = localPosition;

            // show gameobject
            newPoolableGameObject.gameObject.Activate();

            return newPoolableGameObject;
        }
    }
}
