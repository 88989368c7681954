/*
 * Inspector entry that maps one reward asset to the service that handles it.
 */
using System;
using Nordedor.Framework.MetaRewards.BaseRewards;
using UnityEngine;

namespace Nordedor.Framework.MetaRewards
{
    [Serializable]
    public class RewardTypeService
    {
        public ScriptableReward RewardType;
        public ScriptableRewardServiceBase Service;
    }
}
