/*
 * Applies fixed integer rewards to the player: account experience, hero experience, or the
 * matching currency. Init stores the player and forwards each currency's state changes as a
 * CurrencyChangeEvent carrying the signed change.
 */
using System;
using System.Linq;
using _Scripts.Players;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Currencies;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.MetaRewards;
using Nordedor.Framework.MetaRewards.BaseRewards;
using Nordedor.Framework.ScriptableAssets.SerializedModels;
using UnityEngine;

namespace _Scripts.Rewards.RewardServices {
    [CreateAssetMenu(menuName = "Heroes/Rewards/PlayerRewards Service")]
    public class PlayerRewardsService : ScriptableRewardService<IntValue, IntReward>, IPlayerDetailsInjector
    {
        public GameCurrency[] Currencies;
        public RewardType Experience;
        public RewardType HeroExperience;
        public CurrencyValueChangedEvent CurrencyChangeEvent;
        private PlayerDetails playerAccount;
        /// <summary>
        /// Subscribes on every call, so calling it twice raises each currency event twice.
        /// </summary>
        public void Init(PlayerDetails player) {
            this.playerAccount = player;
            foreach (var gameCurrency in Currencies) {
                gameCurrency.OnStateChanged += CurrencyChnage;
            }
        }

        private void CurrencyChnage(object sender, PersistentStateChangedEventArgs e) {
            // Value is the difference between new and old state, e.g. a change from 150 to 120
            // reports -30.
            CurrencyChangeEvent.Invoke(new CurrencyChange {Currency = (GameCurrency) sender, Value =  (int)e.ChangedTo - (int)e.ChangedFrom});
        }

        /// <summary>
        /// Experience types are checked before currencies; a type matching neither experience type
        /// nor any currency is ignored.
        /// </summary>
        protected override void Claim(IntReward reward, IntValue details)
        {
            if (reward.Type == Experience)
            {
                playerAccount.AddAccountExperience(details.Value);
                return;
            }
            
            if (reward.Type == HeroExperience)
            {
                playerAccount.AddHeroExperience(details.Value);
                return;
            }

            var currency =
                Currencies.FirstOrDefault(x => x.Type == reward.Type);
            if (currency != null)
            {
                currency.Value += details.Value;
            }
        }

        /// <summary>
        /// Rewards here carry fixed values, so generation always throws.
        /// </summary>
        protected override RewardValue<IntValue, IntReward> Generate(IntReward reward)
        {
            throw new Exception("Tryiing to generate static reward");
        }
    }
}
