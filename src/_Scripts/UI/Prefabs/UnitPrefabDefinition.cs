/*
 * Generic serializable entry pairing a unit card with a prefab of type T.
 */
using _Scripts.Heroes.HeroEffects;
using _Scripts.Units;
using UnityEngine;

namespace _Scripts.UI.Prefabs
{
    [System.Serializable]
    public class UnitPrefabDefinition<T>
    {
        public UnitTemplateCard Unit;
        public T Projectile;
    }
}
