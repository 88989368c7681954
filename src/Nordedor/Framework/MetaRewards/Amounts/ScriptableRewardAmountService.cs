/*
 * Typed bridge from the untyped service base: the overrides cast to T, so an amount of another
 * subtype throws InvalidCastException.
 */
namespace Nordedor.Framework.MetaRewards.Amounts
{
    public abstract class ScriptableRewardAmountService<T> : ScriptableRewardAmountServiceBase where T : RewardAmount
    {
        public abstract void Claim(T reward);
        public abstract T GenerateIfNecesary(T amount);

        public override void Claim(RewardAmount reward) => Claim((T) reward);
        
        public override RewardAmount GenerateIfNecesary(RewardAmount amount) =>
            GenerateIfNecesary((T) amount);
    }
}
