/*
 * Asset type that maps unit cards to ability effect prefabs, falling back to a default, using the
 * shared generic lookup and entry types.
 */
using _Scripts.Heroes.HeroEffects;
using UnityEngine;

namespace _Scripts.UI.Prefabs
{
    [CreateAssetMenu(menuName = "Heroes/Units/AbilityEffectPrefabService", fileName = "AbilityEffectPrefabService")]
    public class AbilityEffectPrefabService : UnitPrefabServire<UnitEffectPrefab,AbilityEffectDefinition>
    {
        
    }
    
    [System.Serializable]
    public class AbilityEffectDefinition : UnitPrefabDefinition<UnitEffectPrefab>
    {
        
    }
}
