/*
 * A chest asset that pairs a framework RewardChest with a MergedReward grouping one conditional
 * reward for each kind: currency, unit card, spell card and hero. Each kind is a concrete
 * serializable subclass of ConditionalReward for its own amount type.
 */
using System;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.MetaCards;
using Nordedor.Framework.MetaRewards;
using Nordedor.Framework.MetaRewards.BaseRewards;
using Nordedor.Framework.MetaRewards.RewardChest;
using UnityEngine;

namespace _Scripts.Rewards
{
    [UniqueId]
    [CreateAssetMenu(menuName = "Heroes/Rewards/Heroes Chest")]
    public class HeroesRewardChest : ScriptableObject
    {
        public RewardChest Chest;
        public MergedReward Rewards;

        /// <summary>
        /// Reads and writes go straight through to the wrapped Chest, so Chest must be assigned
        /// before Id is used.
        /// </summary>
        public int Id
        {
            get => Chest.Id;
            set => Chest.Id = value;
        }
    }

    [Serializable]
    public class MergedReward
    {
        public CurrencyConditionalReward CurrencyReward;

        public UnitConditionalReward UnitCardReward;

        public SpellConditionalReward SpellCardReward;
        
        public HeroConditionalReward HeroReward;
    }

    [Serializable]
    public class CurrencyConditionalReward : ConditionalReward<CurrencyRewardAmount>
    {
    }

    [Serializable]
    public class UnitConditionalReward : ConditionalReward<UnitCardRewardAmount>
    {
    }

    [Serializable]
    public class SpellConditionalReward : ConditionalReward<SpellCardRewardAmount>
    {
    }

    [Serializable]
    public class HeroConditionalReward : ConditionalReward<HeroRewardAmount>
    {
    }
}
