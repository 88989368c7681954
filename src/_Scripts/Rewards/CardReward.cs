/*
 * A ScriptableObject card reward that holds a rarity; Name and Type expose the asset's own name
 * and type field, and IsGenerateed is fixed to true.
 */
using Nordedor.Framework.MetaCards;
using Nordedor.Framework.MetaRewards;
using Nordedor.Framework.MetaRewards.BaseRewards;
using UnityEngine;


namespace _Scripts.Rewards
{
    [CreateAssetMenu(menuName = "Heroes/Cards/Heroes Card Reward")]
    public class CardReward : ScriptableReward, IReward
    {
        
        public GameCardRarity Rarity;
        
        public string Name => name;
        public RewardType Type => type;
        public bool IsGenerateed => true;
    }
}
