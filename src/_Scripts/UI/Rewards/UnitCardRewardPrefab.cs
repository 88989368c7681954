using System.Linq;
using _Scripts.Rewards;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.Rewards
{
    /// <summary>
    /// Reward tile for a unit card; reward must be a UnitCardRewardAmount or the cast throws.
    /// </summary>
    public class UnitCardRewardPrefab : RewardPrefab
    {
        public Image[] Raritycoloured;
        public override void  SetupDetails(Nordedor.Framework.MetaRewards.Amounts.RewardAmount reward, _Scripts.Players.PlayerDetails player)
        {
            var rewardAmount = (UnitCardRewardAmount)reward;
            var unitCard = rewardAmount.Card.Card;
            RewardDetail.SetDetails(unitCard.Name, $"+ {rewardAmount.Amount}", unitCard.Icon);
            // Marked new when no unit in the player's army uses this card's Id.
            SetNew(player.PlayerArmy.Army.All(x => x.UnitTemplate.Card.Id != unitCard.Id));
            foreach (var image in Raritycoloured)
            {
                image.color = unitCard.Rarity.Color;
            }
        }
    }
}
