/*
 * Unit stats a modifier can target; Nothing is the zero default.
 */
namespace _Scripts.Units
{
    public enum UnitStatType
    {
        Nothing,
        Attack,
        Defense,
        Shield,
        Health,
        Morale,
        MovementSpeed,
        Damage,
        Movement
    }
}
