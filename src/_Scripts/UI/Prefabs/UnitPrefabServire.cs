/*
 * Base asset for unit-to-prefab lookups: holds a default prefab plus a list of unit entries, and
 * returns the prefab asset for a unit without creating any instance.
 */
using System.Collections.Generic;
using System.Linq;
using _Scripts.Heroes.HeroEffects;
using _Scripts.Units;
using Nordedor.Framework.Core.EditorAtributes;
using UnityEngine;

namespace _Scripts.UI.Prefabs
{
    public abstract class UnitPrefabServire<T,D>:ScriptableObject where D : UnitPrefabDefinition<T>
    {
        public T DefaultPrrefab;
        [BetterListOneLine]
        public List<D> Projecitles;
        
        public T GetPrefab(IUnitTemplate unit)
        {
            var instance = Projecitles.FirstOrDefault(x => x.Unit == unit);
            // No match returns DefaultPrrefab; a match returns that entry's Projectile, even if it
            // is unset.
            return instance == null ? DefaultPrrefab : instance.Projectile;

        }
    }
}
