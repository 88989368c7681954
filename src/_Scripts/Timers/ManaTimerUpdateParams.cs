/*
 * Data one mana timer update carries: the hero, the mana gained, the partial progress and the wait
 * to the next point.
 */
using System;
using _Scripts.Players;

namespace _Scripts.Timers
{
    public class ManaTimerUpdateParams
    {
        public IPlayerHero Hero;
        public int ManaAmount;
        public float OneCountTimerPortion;
        public TimeSpan RemainingToNextHeal;
    }
}
