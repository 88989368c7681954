/*
 * Serializable pairing of a unit stat with the colored objects that belong to it.
 */
using System.Collections.Generic;
using _Scripts.Units;
using _Scripts.Utils;

namespace _Scripts.UI.CombatScreen
{
    [System.Serializable]
    public class StatColoredObject
    {
        public UnitStatType Stat;
        public List<ColoredObject> Objects;
    }
}
