/*
 * Grants hero rewards to the player set through Init, and generates them by setting a random hero
 * picked from every loaded Hero asset on the same amount instance.
 */
using _Scripts.Heroes;
using _Scripts.Players;
using _Scripts.Utils;
using antilunchbox;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.MetaRewards;
using Nordedor.Framework.MetaRewards.Amounts;
using UnityEngine;

namespace _Scripts.Rewards.RewardServices {
    [CreateAssetMenu(menuName = "Heroes/Rewards/Hero Reward Amount Service", fileName = "HeroRewardAmountService")]
    public class HeroesRewardService : ScriptableRewardAmountService<HeroRewardAmount>, IPlayerDetailsInjector
    {
        private PlayerDetails playerAccount;
        /// <summary>
        /// Must run before Claim, which otherwise has no player to add the hero to.
        /// </summary>
        public void Init(PlayerDetails player) {
            this.playerAccount = player;
        }
        public override void Claim(HeroRewardAmount reward)
        {
            playerAccount.AddHero(reward.Hero);
        }

        public override HeroRewardAmount GenerateIfNecesary(HeroRewardAmount amount)
        {
            amount.Hero = Singleton<HeroesScriptableObjectsLoader>.Instance.GetAll<Hero>().SelectRandom();
            return amount;
        }
    }
}
