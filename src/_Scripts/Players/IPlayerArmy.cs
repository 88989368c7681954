/*
 * Exposes a player's units as a UnitCardArmy.
 */
using _Scripts.Units;


namespace _Scripts.Players
{
    public interface IPlayerArmy
    {
        UnitCardArmy Units { get; }
    }
}
