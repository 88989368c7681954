/*
 * Reward set for values from RangeStart to RangeEnd inclusive, matched in array order by
 * RangeBasedRewards.
 */
using System;
using Nordedor.Framework.Currencies;
using UnityEngine;

namespace Nordedor.Framework.ScriptableAssets.SerializedModels
{
    [Serializable]
    public class RangeRewardDefinition
    {
        public float RangeStart;
        public float RangeEnd;

        public GameCurrencyRewards Rewards;
    }
}
