/*
 * Holds three unit effect prefabs as an asset. Each Play method takes a pooled instance of its
 * prefab at the unit's transform and returns the effect's WaitTime, which the grid machine uses to
 * delay the next unit after a skip or a wait.
 */
using _Scripts.Heroes.HeroEffects;
using Nordedor.Framework.Core.ObjectPooling;
using UnityEngine;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    [CreateAssetMenu(menuName = "Heroes/Grid/Effects", fileName = "GridEffects")]
    public class GridEffects :ScriptableObject
    {
        public UnitEffectPrefab UserSkipEffect;

        public UnitEffectPrefab SkipEffect;
        public UnitEffectPrefab WaitEffect;
 
        public float PlayUserSkipEffect(IUnit unit)
        {
            return PrefabPool<UnitEffectPrefab>.Instance.GetEffect(UserSkipEffect, unit.Instance.transform).WaitTime;
        }

        public float PlaySkipEffect(IUnit unit)
        {
            return PrefabPool<UnitEffectPrefab>.Instance.GetEffect(SkipEffect, unit.Instance.transform).WaitTime;
        }

        public float PlayWaitEffect(IUnit unit)
        {
            return PrefabPool<UnitEffectPrefab>.Instance.GetEffect(WaitEffect, unit.Instance.transform).WaitTime;
        }
    }
}
