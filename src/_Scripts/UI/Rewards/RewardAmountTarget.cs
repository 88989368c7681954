/*
 * Inspector-serializable pair of a RewardAmount subclass and a Transform target for it; the
 * subclass is chosen through a type reference limited to that base.
 */
using System;
using Nordedor.Framework.Core.ClassTypeReference;
using Nordedor.Framework.MetaRewards;
using Nordedor.Framework.MetaRewards.Amounts;
using UnityEngine;

namespace _Scripts.UI.Rewards
{
    [Serializable]
    public class RewardAmountTarget
    {
        [ClassExtends(typeof(RewardAmount))]
        public ClassTypeReference RewardType;
        public Transform Target;
    }
}
