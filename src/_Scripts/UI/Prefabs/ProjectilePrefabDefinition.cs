/*
 * Serializable list entry pairing one unit card with its own projectile prefab.
 */
using _Scripts.Heroes.HeroEffects;
using _Scripts.Units;

namespace _Scripts.UI.Prefabs
{
    [System.Serializable]
    public class ProjectilePrefabDefinition
    {
        public UnitTemplateCard Unit;
        public ProjectilePrefab Projectile;
    }
}
