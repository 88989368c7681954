/*
 * Caches Resources.Load results by path in a dictionary behind a lazily created shared instance.
 * The first Load of an id stores whatever Resources.Load returns, including null, so a missing
 * resource is not looked up again. Later calls cast the stored object to T, so asking for the same
 * id with an incompatible type throws InvalidCastException. LoadAndInit returns a fresh copy of
 * the cached asset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Nordedor.Framework.Core.Cashe
{
    /// <summary>
    /// Loaded Unity Resources cache.
    /// </summary>
    public class LoadResourcesCache
    {
        private Dictionary<string, Object> m_Cachced;


        public LoadResourcesCache()
        {
            m_Cachced = new Dictionary<string, Object>();
        }

        public T Load<T>(string prefabId) where T : Object
        {
            if (m_Cachced.ContainsKey(prefabId))
            {
                return (T)m_Cachced[prefabId];
            }

            Object result = Resources.Load<T>(prefabId);
            m_Cachced[prefabId] = result;

            return (T)result;
        }

        public T LoadAndInit<T>(string prefabId) where T : Object
        {
            return Object.Instantiate(Load<T>(prefabId));
        }

        private static LoadResourcesCache m_Instace = null;

        public static LoadResourcesCache Instance
        {
            get
            {
                if (m_Instace == null)
                    m_Instace = new LoadResourcesCache();

                return m_Instace;
            }
        }
    }

}
