/*
 * Ability kinds: Attack, Defense or Special.
 */
namespace _Scripts.Cards
{
    public enum AbilityType
    {
        Attack, Defense, Special
    }
}
