/*
 * Returns an IRewardService chosen for the given reward.
 */
namespace Nordedor.Framework.MetaRewards
{
    public interface IRewardServiceFactory
    {
        IRewardService GetService(IReward reward);
    }
}
