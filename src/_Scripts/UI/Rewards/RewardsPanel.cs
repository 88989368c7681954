/*
 * A panel that spawns one RewardScript per entry of an InGameRewards list, then multiplies or
 * claims them as a group. Init gives the base panel the list of entry indices, and SetupPrefab and
 * UpdatePrefab read each instance's Id as an index into Rewards. The claim methods differ only in
 * the destination passed per reward, or in skipping the shrink animation.
 */
using System;
using System.Linq;
using _Scripts.Events;
using _Scripts.Game.Audio;
using Nordedor.Framework.Components.Panels;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.Shop;
using UnityEngine;

namespace _Scripts.UI.Rewards
{
    public class RewardsPanel : GenericPrefabSelectPanel<RewardScript>
    {
        public InGameRewards Rewards;

        public void Init(InGameRewards rewards)
        {
            Rewards = rewards;
            // IndexOf returns the first equal entry's index, so equal rewards that repeat in the
            // list produce repeated indices.
            Init(rewards.Rewards.Select(x => rewards.Rewards.IndexOf(x)).ToList());
        }
        
        protected override void SetupPrefab(RewardScript instance)
        {
            var reward = Rewards.Rewards[instance.Id];
            instance.SetReward(reward);
        }
        
        protected override void UpdatePrefab(RewardScript instance)
        {
            var reward = Rewards.Rewards[instance.Id];
            instance.SetReward(reward);
        }

        public void Multiply(int times)
        {
            // Every spawned instance's text is extended; the stored rewards stay unchanged.
            foreach (RewardScript script in _Instances)
            {
                script.Multiply(times);
            }
        }

        public void ClaimRewards()
        {
            foreach (RewardScript script in _Instances)
            {
                script.ClaimReward(transform);
            }
        }
        
        public void ClaimRewards(Func<InGameCurrencyType, Transform> getDestinationFunction)
        {
            foreach (RewardScript script in _Instances)
            {
                // The destination is chosen for each reward from its currency type.
                script.ClaimReward(getDestinationFunction.Invoke(script.Reward.Type));
            }
        }
        
        public void ClaimRewardsSilent()
        {
            foreach (RewardScript script in _Instances)
            {
                // A silent claim fires each reward's event without the shrink animation.
                script.ClaimRewardSilent();
            }
        }
    }
}
