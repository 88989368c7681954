/*
 * Pairs a RewardAmount subtype with the service asset that handles it.
 */
using System;
using Nordedor.Framework.Core.ClassTypeReference;

namespace Nordedor.Framework.MetaRewards.Amounts
{
    [Serializable]
    public class RewardAmountTypeService
    {
        [ClassExtends(typeof(RewardAmount))]
        public ClassTypeReference RewardType;

        public ScriptableRewardAmountServiceBase Service;
    }
}
