/*
 * One attack's outcome: damage, full damage, stacks killed, and counter, no-retaliation and
 * critical hit or miss flags.
 */
using UnityEngine;

namespace _Scripts.Units
{
    public struct AttackResult
    {
        public float Damage;
        public float FullDamage;
        public int StackDead;
        public bool IsCounter;
        /// <summary>
        /// IsCriticalHit and IsCriticalMiss are separate bools, so readers must check both.
        /// </summary>
        public bool CanotRetaliate;
        public bool IsCriticalHit;
        public bool IsCriticalMiss;
    }
}
