namespace Nordedor.Framework.MetaRewards
{
    /// <summary>
    /// The concrete details of a rolled reward (an amount, a card and its count...), read by
    /// RewardValueType.
    /// </summary>
    public interface IRewardValueDetails
    {
    }
}
