/*
 * Free product paid for by watching a rewarded video, granting its currency rewards.
 */
using Nordedor.Framework.Currencies;
using Nordedor.Framework.Shop.Interfaces;
using Nordedor.Framework.Shop.ScriptableObjects.BuyActions;
using UnityEngine;

namespace Nordedor.Framework.Shop.ScriptableObjects
{
    [CreateAssetMenu(fileName = "InGameProduct", menuName = "Ingame Shop/InGame Video Product")]
    public class InGameVideoProduct : GameProduct, IGameRewardsProduct
    {
        public GameCurrencyRewards _GameRewards = new GameCurrencyRewards();

        public RewardedVideoAction _VideoRunner;

        public GameCurrencyRewards Rewards => _GameRewards;

        public override string _PriceString => "video free*";

        /// <summary>
        /// The returned value comes from RunVideo. The buy action runs later, only when the
        /// callback reports the video finished, and its result is not passed back.
        /// </summary>
        public override bool TryToPurchase()
        {
            return _VideoRunner.RunVideo(fin =>
                {
                    if (fin) _BuyAction.ProcessPurchase(this);
                }
            );
        }
    }
}
