/*
 * Change to a unit card, given as count and level deltas.
 */
namespace _Scripts.Cards
{
    public struct UnitCardChange
    {
        public HeroesUnitCard Card;
        public int CountChange;
        public int LevelChange;
    }
}
