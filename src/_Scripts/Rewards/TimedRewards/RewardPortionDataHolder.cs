/*
 * Persists a list of reward portions. Awake tries Load, and OnLoaded rebuilds each saved portion
 * through the subclass's LoadPortion and then applies the saved flags. If loading fails or yields
 * no portions, the subclass's CreatePortions builds them fresh. OnSave writes the active index and
 * each portion's flags back out.
 */
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Core.Persistence;

namespace _Scripts.Rewards.TimedRewards
{
    public class RewardPortion
    {
        public bool Expired;
        public bool Claimed;
        /// <summary>
        /// Position of the portion in Portions; managers index the list with it.
        /// </summary>
        public int Index;
        public int RewardId;
    }

    public abstract class RewardPortionDataHolder<T> : PersistentMonoBehaviour<TImedRewardsData> where T : RewardPortion
    {
        protected int activePortion = 0;
        public List<T> Portions = new List<T>();

        protected void Awake()
        {
            // CreatePortions runs when Load returns false or when the loaded list is empty. Either
            // way it appends to Portions.
            if (!Load() || !Portions.Any())
            {
                CreatePortions();
            }
        }

        /// <summary>
        /// Creates the portions if they are not found in persistence
        /// </summary>
        protected abstract void CreatePortions();

        /// <summary>
        /// Creates and loads an instance of <see cref="RewardPortion"/>.
        /// </summary>
        /// <param name="index">The index of the portion</param>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        protected abstract T LoadPortion(int index, RewardPortionData data);

        protected override void OnLoaded(TImedRewardsData loadeData)
        {
            activePortion = loadeData.ActivePortion;
            foreach (var portion in loadeData.Portions)
            {
                // The saved flags are copied after LoadPortion returns, so they override anything
                // LoadPortion set.
                var rewardPortion = LoadPortion(portion.Index, portion);
                rewardPortion.Claimed = portion.Claimed;
                rewardPortion.Expired = portion.Expired;
                rewardPortion.RewardId = portion.RewardId;
                Portions.Add(rewardPortion);
            }
        }

        protected override TImedRewardsData OnSave()
        {

            // Only the active index and these four fields are persisted; other state on T is
            // rebuilt on load.
            return new TImedRewardsData(){
                ActivePortion = activePortion,
                Portions = Portions.Select(x =>
                    new RewardPortionData()
                    {
                        RewardId = x.RewardId,
                        Claimed = x.Claimed,
                        Index = x.Index,
                        Expired = x.Expired,
                    }).ToList()
            };
        }
    }
}
