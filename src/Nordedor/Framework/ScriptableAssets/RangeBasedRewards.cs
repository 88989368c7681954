/*
 * Finds the currency rewards whose value range contains a given number.
 */
using System.Linq;
using Nordedor.Framework.Currencies;
using Nordedor.Framework.ScriptableAssets.SerializedModels;
using UnityEngine;

namespace Nordedor.Framework.ScriptableAssets
{
    [CreateAssetMenu(fileName = "RangeBasedRewards", menuName = "Levels/RangeBasedRewards")]
    public class RangeBasedRewards : ScriptableObject
    {
        public RangeRewardDefinition[] _RangeRewards;

        public GameCurrencyRewards GetRewardsInRange(float val)
        {
            // Both bounds are inclusive and the first match in array order wins: with [0,10] and
            // [10,20], a value of 10 picks the first. No match yields a new default
            // GameCurrencyRewards on each call.
            var inRange = _RangeRewards.FirstOrDefault(x => val >= x.RangeStart && val <=x.RangeEnd);
            if (inRange == null)
            {
                return new GameCurrencyRewards();
            }
            return  inRange.Rewards;
        }
    }
}
