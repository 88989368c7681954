/*
 * Base for reward amounts that are either fixed or a min-max range, with a probability limited to
 * 0–100 in the inspector.
 */
using System;
using UnityEngine;

namespace Nordedor.Framework.MetaRewards.Amounts
{
    [Serializable]
    public abstract class RewardAmount
    {
        [Range(0, 100)] public float Probability = 100;
        public AmountType Type;
        public int MaxAmount = 1;
        public int MinAmount = 0;
        public int Amount = 1;

        public abstract Sprite RewardGraphic { get; }

        public bool IsRange => Type == AmountType.Range;
        /// <summary>
        /// Range reports (MinAmount, MaxAmount) for range types and (Amount, Amount) otherwise: a
        /// fixed Amount of 3 gives (3, 3).
        /// </summary>
        public Vector2 Range => IsRange ? new Vector2(MinAmount, MaxAmount) : new Vector2(Amount, Amount);

        public virtual bool IsIncreasable => true;
        
        /// <summary>
        /// Copies from this instance into the other one, so the argument is the target.
        /// </summary>
        protected virtual void CopyMe(RewardAmount other)
        {
            other.Type = Type;
            other.Probability = Probability;
            other.MaxAmount = MaxAmount;
            other.MinAmount = MinAmount;
            other.Amount = Amount;
        }
    }
}
