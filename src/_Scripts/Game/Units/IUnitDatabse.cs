/*
 * Looks up unit templates by name, or lists them by Fraction.
 */
using _Scripts.Fractions;
using _Scripts.Units;
using System.Collections.Generic;
using UnityEngine;

namespace _Scripts.Game.Units
{
    public interface IUnitDatabse
    {
        /// <summary>
        /// The lookup key is a string name, so names must match exactly.
        /// </summary>
        UnitTemplate GetUnit(string name);
        List<UnitTemplate> GetUnits(Fraction fraction);
    }
}
