/*
 * Generates a RewardValue from an IReward, then claims such a value.
 */
namespace Nordedor.Framework.MetaRewards
{
    public interface IRewardService
    {
        void ClaimReward(RewardValue<IRewardValueDetails, IReward> reward);

        RewardValue<IRewardValueDetails, IReward> GenerateValue(IReward reward);
    }
}
