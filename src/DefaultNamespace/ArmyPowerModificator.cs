/*
 * Serializable record pairing an inclusive index range with minimum and maximum modifiers;
 * IsInRange accepts both FromIndex and ToIndex.
 */
using System;

namespace DefaultNamespace
{
    [Serializable]
    public class ArmyPowerModificator
    {
        public int FromIndex;
        public int ToIndex;
        public float MinModificator;
        public float MaxModificator;

        public bool IsInRange(int index)
        {
            return index >= FromIndex && index <= ToIndex;
        }
    }
}
