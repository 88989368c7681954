/*
 * Product contract that exposes its GameCurrencyRewards.
 */
using Nordedor.Framework.Currencies;

namespace Nordedor.Framework.Shop.Interfaces
{
    public interface IGameRewardsProduct 
    {
        GameCurrencyRewards Rewards { get; }
    }
}
