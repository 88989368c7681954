/*
 * Attack animation timings: when the hit lands and when the attack finishes.
 */
using UnityEngine;

namespace _Scripts.Units
{
    public struct AttackAnimationTime
    {
        public float HitTime;   
        public float FinishTime;
    }
}
