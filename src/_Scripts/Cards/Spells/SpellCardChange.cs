/*
 * Change to a spell card, given as count and level deltas.
 */
namespace _Scripts.Cards.Spells
{
    public struct SpellCardChange
    {
        public HeroesSpellCard Card;
        public int CountChange;
        public int LevelChange;
    }
}
