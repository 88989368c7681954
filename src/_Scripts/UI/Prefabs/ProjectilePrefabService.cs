/*
 * Asset that picks the projectile for a unit and hands back a pooled instance of it. Lookup goes
 * through the entry list first and uses the default prefab when no entry matches.
 */
using System.Collections.Generic;
using System.Linq;
using _Scripts.Heroes.HeroEffects;
using _Scripts.Units;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.ObjectPooling;
using UnityEngine;

namespace _Scripts.UI.Prefabs
{
    [CreateAssetMenu(menuName = "Heroes/Units/ProjectilePrefabService",fileName = "ProjectilePrefabService")]
    public class ProjectilePrefabService : ScriptableObject
    {
        public ProjectilePrefab DefaultProjectile;
        [BetterListOneLine(typeof(ProjectilePrefabDefinition))]
        public List<ProjectilePrefabDefinition> Projecitles;
        
        public ProjectilePrefab GetProjectile(IUnitTemplate unit, Transform parent)
        {
            // With duplicate entries for one unit, the first in list order wins.
            var proj = Projecitles.FirstOrDefault(x => x.Unit == unit);
            var toInstantiate = proj != null ? proj.Projectile : DefaultProjectile;
            // Returns a pooled instance placed under parent, not the prefab asset itself.
            return PrefabPool<ProjectilePrefab>.Instance.GetEffect(toInstantiate, parent);
            
        }
    }
    
    
}
