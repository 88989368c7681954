/*
 * Scene-wide pool of effect instances, keyed by an integer Id that Awake assigns to each
 * configured prefab. Awake preloads PreloadCount inactive copies per prefab. GetEffect hands out a
 * pooled copy, or a new one when the pool is empty, then parents and positions it. Release
 * deactivates and resets an instance and returns it to the list for its Id. The static Instance is
 * only set in Awake, so callers must run after it.
 */
using System.Collections.Generic;
using System.Linq;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;

namespace _Scripts.Heroes.HeroEffects
{
    public class EffectsPool : MonoBehaviour
    {
        [BetterList]
        public List<UnitEffectPrefab> EffectsPrefabs;

        public int PreloadCount;

        private Dictionary<int, List<UnitEffectPrefab>> m_poolDict;

        public static EffectsPool Instance;

        private void Awake()
        {
            Instance = this;
            m_poolDict = new Dictionary<int, List<UnitEffectPrefab>>();
            // Ids start at 1 and follow list order. The Id is written onto the prefab itself, and
            // Release later looks up the list by instance.Id.
            int counter = 1;
            foreach (var unitEffect in EffectsPrefabs)
            {
                unitEffect.Id = counter;
                InitPrefab(unitEffect);
                counter++;
            }
        }

        private void InitPrefab(UnitEffectPrefab prefab)
        {
            // The source is deactivated while cloning so that copies are created inactive and
            // don't receive OnEnable, then it is re-enabled.
            prefab.gameObject.SetActive(false);
            var collection  = new List<UnitEffectPrefab>();

            for (int i = 0; i < PreloadCount; i++)
            {
                var instance = Object.Instantiate(prefab, transform);
                instance.Reset();
                collection.Add(instance);
            }
            prefab.gameObject.SetActive(true);
            // Dictionary.Add throws on a duplicate Id; GetEffect checks ContainsKey before calling
            // this.
            m_poolDict.Add(prefab.Id, collection);
        }

        private UnitEffectPrefab GetEffect(UnitEffectPrefab prefab)
        {
            // A prefab that is not in EffectsPrefabs gets its list lazily, keyed by whatever Id it
            // already carries.
            if (!m_poolDict.ContainsKey(prefab.Id))
            {
                InitPrefab(prefab);
                
            }
            var collection = m_poolDict[prefab.Id];

            // Takes the first pooled instance. When the list is empty, a fresh inactive clone is
            // made, and it joins the list only when released.
            if (collection.Any())
            {
                var instance = collection.First();
                collection.Remove(instance);
                return instance;
            }
            else
            {
                
                prefab.gameObject.SetActive(false);
                var t = Object.Instantiate(prefab, transform);
                t.Reset();
                prefab.gameObject.SetActive(true);
                return t;
            }
        }

        public  UnitEffectPrefab GetEffect(UnitEffectPrefab prefab, Transform parent)
        {
            var t = GetEffect(prefab);
            t.transform.SetParent(parent);
            t.gameObject.Activate();
            // SetParent keeps world scale by default, so local scale is restored from the prefab.
            // Position is zeroed locally, and UI elements also get a zero anchoredPosition.
            t.transform.localScale = prefab.transform.localScale;
            t.transform.localPosition = Vector3.zero;
            if (t.GetComponent<RectTransform>() != null)
            {
                t.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            }
            return t;
        }

        public void Release(UnitEffectPrefab instance)
        {
            instance.gameObject.Deactivate();
            instance.Reset();
            instance.transform.SetParent(transform);
            // When no list exists for the instance's Id, the instance is passed to Destroy instead
            // of being pooled.
            if (m_poolDict.ContainsKey(instance.Id))
            {
                m_poolDict[instance.Id].Add(instance);
            }
            else
            {
               
                Destroy(instance);    
            }
        }
    }
}
