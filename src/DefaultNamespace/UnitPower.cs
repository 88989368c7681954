/*
 * Plain value record pairing a card unit stack with a level and a power.
 */
using _Scripts.Cards;

namespace DefaultNamespace
{
    internal struct UnitPower
    {
        public CardUnitStack Unit;
        public int Level;
        public float Power;
    }
}
