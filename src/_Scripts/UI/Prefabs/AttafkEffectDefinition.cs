/*
 * Serializable list entry pairing a unit card with an attack effect prefab.
 */
using _Scripts.Heroes.HeroEffects;

namespace _Scripts.UI.Prefabs
{
    [System.Serializable]
    public class AttafkEffectDefinition: UnitPrefabDefinition<UnitEffectPrefab>
    {
    }
}
