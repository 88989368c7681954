/*
 * Serializable chest data. RewardChest pairs a numeric id with a RewardChestType asset that
 * supplies the name, icons and unlock time. The definition classes group fixed integer rewards
 * with extra generic reward lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Nordedor.Framework.MetaRewards.RewardChest
{
    [System.Serializable]
    public class ChestRewardDefinition<T>
    {
        public List<BaseRewards.IntRewardValue> StaticValues;
        public List<T> GeneratedValues;
    }

    [System.Serializable]
    public class ChestRewardDefinition<T, U>
    {
        public List<BaseRewards.IntRewardValue> IntValues;
        public List<T> FirstAditionalValues;
        public List<U> SecondAditionalValues;
    }

    [System.Serializable]
    public class RewardChest
    {
        public int Id;
        public RewardChestType Type;
    }

    [CreateAssetMenu(fileName = "RewardChestType", menuName = "Meta Rewards/Reward Chest Type")]
    public class RewardChestType : ScriptableObject
    {
        public int Value;

        public string Name;
        public Sprite Icon;
        public Sprite OpenedGraphic;
        /// <summary>
        /// ChestSlotPanel derives both the opening duration and the speed-up price from this value.
        /// </summary>
        public Nordedor.Framework.Core.Serialization.SerializableTimeSpan UnlockTime;
    }
    
    [System.Serializable]
    public class RewardsDefinition
    {
        public List<RewardValueBase> Rewards;
    }
}
