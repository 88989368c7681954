/*
 * Serializable containers of per-unit float costs, optionally grouped by fraction, plus an asset
 * that looks up a cost by unit template. Each collection derives from the framework
 * SerializableCollection, and UnitCosts searches its Collection by comparing Unit with ==.
 */
using System.Linq;
using _Scripts.Fractions;
using _Scripts.Units;
using Nordedor.Framework.ScriptableAssets;
using UnityEngine;

namespace _Scripts.Game.Units
{
    [System.Serializable]
    public class FractionUnitCostCollection:
        SerializableCollection<FractionUnitCosts>{}
    
    [System.Serializable]
    public class FractionUnitCosts
    {
        public  Fraction Fraction;
        public UnitCostCollection Costs;
    }
    
    
    [System.Serializable]
    public class UnitCostCollection:
        SerializableCollection<UnitCost>{}
    
    [System.Serializable]
    public class UnitCost
    {
        public UnitTemplate Unit;
        public float Cost;
    }
    
    [CreateAssetMenu(menuName = "Heroes/Unit/Costs")]
    public class UnitCosts: ScriptableObject
    {
        public UnitCostCollection Costs;

        /// <summary>
        /// The unit must be listed in Costs. Otherwise FirstOrDefault returns null for this class
        /// type and reading Cost throws.
        /// </summary>
        public float Get(UnitTemplate unit)
        {
            return Costs.Collection.FirstOrDefault(x => x.Unit == unit).Cost;
        }
    }
}
