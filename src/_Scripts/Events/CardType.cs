/*
 * Card kinds: Unit, Hero or Spell.
 */
namespace _Scripts.Events
{
    public enum CardType
    {
        Unit, Hero, Spell
    }
}
