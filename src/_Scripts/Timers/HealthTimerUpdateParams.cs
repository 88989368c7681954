/*
 * Data one unit healing timer update carries: the stack, the healed counts, the progress fractions
 * and the remaining times.
 */
using System;
using _Scripts.Cards;

namespace _Scripts.Timers
{
    public class HealthTimerUpdateParams
    {
        public CardUnitStack Stack;
        public int HealAmount;
        public float OneCountTimerPortion;
        public float FullyHealedPortion;
        public TimeSpan RemainingToNextHeal;
        public TimeSpan Reaminig;
    }
}
