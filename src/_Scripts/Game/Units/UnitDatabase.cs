/*
 * Implements the unit database by delegating to the global HeroesScriptableObjectsLoader. It can
 * look up a unit template by name or list all templates belonging to one fraction.
 */
using System.Collections.Generic;
using System.Linq;
using _Scripts.Fractions;
using _Scripts.Units;
using _Scripts.Utils;
using antilunchbox;
using UnityEngine;

namespace _Scripts.Game.Units
{
    public class UnitDatabase:IUnitDatabse
    {
        public UnitTemplate GetUnit(string name)
        {
            var t = Singleton<HeroesScriptableObjectsLoader>.Instance.Get<UnitTemplate>(name);
            
            return t;
        }

        /// <summary>
        /// Scans every loaded UnitTemplate and returns a new list; a fraction with no units gives
        /// an empty list.
        /// </summary>
        public List<UnitTemplate> GetUnits(Fraction fraction)
        {
            return Singleton<HeroesScriptableObjectsLoader>.Instance.GetAll<UnitTemplate>()
                .Where(x => x.Fraction == fraction).ToList();
        }
    }
}
