/*
 * A serializable holder for a list of in-game rewards; every constructor leaves Rewards set to a
 * new list built from its input or left empty.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Nordedor.Framework.Currencies.ScriptableObjects;

namespace Nordedor.Framework.Shop
{
    [System.Serializable]
    public class InGameRewards
    {
        public List<InGameReward> Rewards;

        public InGameRewards()
        {
            Rewards = new List<InGameReward>();
        }
        
        public InGameRewards(params InGameReward[] rewards)
        {
            // ToList copies the array, so changes to the caller's array later do not reach
            // Rewards; a null array throws.
            Rewards = rewards.ToList();
        }
        
        public InGameRewards([NotNull] IEnumerable<InGameReward> collection)
        {
            Rewards = collection.ToList();
        }
    }
}
