/*
 * An in-game product, priced in a game currency, whose reward list is shown by the exchange popup
 * (first entry only) and exposed through IGameRewardsProduct.
 */
using Nordedor.Framework.Currencies;
using Nordedor.Framework.Shop.Interfaces;
using UnityEngine;

namespace Nordedor.Framework.Shop.ScriptableObjects
{
    [CreateAssetMenu(fileName = "InGameProduct", menuName = "Ingame Shop/InGame Exchange Product")]
    public class InGameExchangeProduct : InGameProduct, IGameRewardsProduct
    {
        public GameCurrencyRewards _GameRewards = new GameCurrencyRewards();

        public GameCurrencyRewards Rewards
        {
            get { return _GameRewards; }
        }
    }
}
