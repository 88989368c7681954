using System;
using System.Collections.Generic;
using Nordedor.Framework.MetaRewards.Amounts;
using UnityEngine;

namespace Nordedor.Framework.MetaRewards
{
    /// <summary>
    /// Possible amount range of one reward kind, used to show what a chest may give.
    /// </summary>
    [Serializable]
    public class RewardTypeCount
    {
        public int Id;
        public RewardType Type;
        /// <summary>
        /// Merging adds to the entry with the same Id.
        /// </summary>
        public int AggregateId;
        public int MinAmount;
        public int MaxAmount;
        
        public List<IRewardTypeDecoration> Decorations = new List<IRewardTypeDecoration>();
    }
}
