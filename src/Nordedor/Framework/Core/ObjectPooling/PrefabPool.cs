/*
 * Keeps inactive copies of each prefab under this object, keyed by an integer Id stored on the
 * prefab and on its copies. Awake numbers the listed prefabs and preloads PreloadCount copies of
 * each. GetEffect takes a copy or makes a new one, and Release or ReleaseInactive returns it
 * through Push. ResetInstance is the subclass hook run on each new and returned copy.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Components.Panels;
using Nordedor.Framework.Core.EditorAtributes;
using UnityEngine;

namespace Nordedor.Framework.Core.ObjectPooling
{
    public abstract class PrefabPool<T> : MonoBehaviour where T : MonoBehaviour, IIdentificable
    {
        [BetterList] public List<T> EffectsPrefabs;

        public int PreloadCount;

        /// <summary>
        /// A static field of a generic class exists once per T, so each closed PrefabPool&lt;T&gt;
        /// has its own Instance, and the last one to wake sets it.
        /// </summary>
        public static PrefabPool<T> Instance;

        protected abstract void ResetInstance(T insatnce);

        private Dictionary<int, List<T>> m_poolDict;

        void Awake()
        {
            Instance = this;

            m_poolDict = new Dictionary<int, List<T>>();

            var counter = 1;
            foreach (var effect in EffectsPrefabs)
            {
                // Ids start at 1 in list order and are written onto the prefabs themselves.
                effect.Id = counter;
                InitPrefab(effect);
                counter++;
            }
        }

        private void InitPrefab(T prefab)
        {
            // Instantiate copies the active state, so deactivating the prefab while cloning makes
            // every copy start inactive. The prefab is switched back on afterwards.
            prefab.gameObject.SetActive(false);

            var list = new List<T>();
            for (int i = 0; i < PreloadCount; i++)
            {
                var instance = CreateInstance(prefab);
                list.Add(instance);
            }

            prefab.gameObject.SetActive(true);

            m_poolDict.Add(prefab.Id, list);
        }

        private T CreateInstance(T prefab)
        {
            var instance = Instantiate(prefab, transform);

            ResetInstance(instance);

            // Copying the Id lets Push file the copy under its prefab when it comes back.
            instance.Id = prefab.Id;

            return instance;
        }

        private T GetEffect(T prefab)
        {
            if (!m_poolDict.ContainsKey(prefab.Id))
            {
                InitPrefab(prefab);
            }

            var availableInstances = m_poolDict[prefab.Id];

            // A copy made because the list was empty is stored only when it is released.
            if (availableInstances.Any())
            {
                var availInstance = availableInstances.First();
                availableInstances.Remove(availInstance);

                return availInstance;
            }

            // lets expand the pool
            prefab.gameObject.SetActive(false);

            var instance = CreateInstance(prefab);

            prefab.gameObject.SetActive(true);

            return instance;
        }

        public T GetEffect(T prefab, Transform parent)
        {
            var effect = GetEffect(prefab);
            effect.transform.SetParent(parent);
            effect.transform.localScale = prefab.transform.localScale;
            effect.transform.localPosition = new Vector3();
            effect.gameObject.SetActive(true);

            if (effect.GetComponent<RectTransform>() != null)
            {
                effect.GetComponent<RectTransform>().anchoredPosition = new Vector2();
            }

            return effect;
        }

        public void Release(T instance)
        {
            instance.gameObject.SetActive(false);
            instance.transform.SetParent(this.transform);
            Push(instance);
        }

        public void ReleaseInactive(T instance)
        {
            StartCoroutine(ReleaseOnNextFrame(instance));
        }

        /// <summary>
        /// yield return 1 waits one frame and then does what Release does. StartCoroutine needs
        /// this pool's GameObject to be active.
        /// </summary>
        private IEnumerator ReleaseOnNextFrame(T instance)
        {
            yield return 1;

            instance.gameObject.SetActive(false);
            instance.transform.SetParent(this.transform);

            Push(instance);
        }

        private void Push(T instance)
        {
            ResetInstance(instance);

            if (m_poolDict.ContainsKey(instance.Id))
            {
                m_poolDict[instance.Id].Add(instance);
            }
            else
            {
                m_poolDict.Add(instance.Id, new List<T> {instance});
            }
        }
    }
}
