/*
 * Asset type mapping unit cards to attack effect prefabs through the shared generic lookup.
 */
using _Scripts.Heroes.HeroEffects;
using UnityEngine;

namespace _Scripts.UI.Prefabs
{
    [CreateAssetMenu(menuName = "Heroes/Units/AttackEffectPrefabService", fileName = "AttackEffectPrefabService")]
    public class AttackEffectPrefabService : UnitPrefabServire<UnitEffectPrefab,AttafkEffectDefinition>
    {
        
    }
}
