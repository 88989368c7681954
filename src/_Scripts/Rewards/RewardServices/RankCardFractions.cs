/*
 * Serializable pairing of a rank with a list of fractions, edited in the inspector.
 */
using System.Collections.Generic;
using _Scripts.Fractions;
using Nordedor.Framework.Core.EditorAtributes;

namespace _Scripts.Rewards.RewardServices
{
    [System.Serializable]
    public class RankCardFractions
    {
        public int Rank;
        [BetterList]
        public List<Fraction> UnlockFractions;
    }
}
