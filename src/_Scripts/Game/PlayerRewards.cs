/*
 * Routes each reward raised on OnRewardProcess. Experience, hero experience and score types go to
 * the injected player account, and any other type is added to the matching in-game currency. The
 * handler is attached only while the component is enabled.
 */
using System.Linq;
using _Scripts.Events;
using _Scripts.Players;
using Nordedor.Framework.Currencies.ScriptableObjects;
using UnityEngine;
using Zenject;

namespace _Scripts.Game
{
    public class PlayerRewards : MonoBehaviour
    {
        public ChangeGameCurrencyEvent OnRewardProcess;
        public InGameCurrency[] Currencies;

        public InGameCurrencyType Experience;
        public InGameCurrencyType HeroExperience;
        public InGameCurrencyType Score;
        
        private void OnEnable()
        {
            OnRewardProcess += RewardProcess;
        }
        private void OnDisable()
        {
            OnRewardProcess -= RewardProcess;
        }

        [Inject] private PlayerDetails playerAccount;

        /// <summary>
        /// The three account types are checked first, so a currency that shares one of those types
        /// is never credited; a type that matches nothing is dropped.
        /// </summary>
        private void RewardProcess(InGameReward reward)
        {
            if (reward.Type == Experience)
            {
                playerAccount.AddAccountExperience(reward.Value);
                return;
            }

            if (reward.Type == HeroExperience)
            {
                playerAccount.AddHeroExperience(reward.Value);
                return;
            }
            
            if (reward.Type == Score)
            {
                playerAccount.AddScore(reward.Value);
                return;
            }

            var cuency = Currencies.FirstOrDefault(x => x._Type == reward.Type);
            if (cuency != null)
            {
                cuency.Value += reward.Value;
            }
        }
    }
}
