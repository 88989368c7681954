/*
 * Card showing a spell reward: its name, the amount gained, its icon and its rarity color.
 */
using System.Linq;
using _Scripts.Rewards;
using CodeStage.AntiCheat.ObscuredTypes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.Rewards
{
  public  class SpellRewardPrefab:RewardPrefab
    {
         public Image[] Raritycoloured;
        public override void SetupDetails(Nordedor.Framework.MetaRewards.Amounts.RewardAmount value, _Scripts.Players.PlayerDetails player)
        {
            // The direct cast throws InvalidCastException for any other reward amount type.
            var rewardAmount = (SpellCardRewardAmount) value;
            var spellCard = rewardAmount.Card.Card;
            RewardDetail.SetDetails(spellCard.Name, $"+ {rewardAmount.Amount}", spellCard.Icon);
            // Flagged new when no spell the player owns has this card's Id.
            SetNew(player.PlayerSpells.All(x=>x.Spell.Id!=spellCard.Id));
            foreach (var image in Raritycoloured)
            {
                image.color = spellCard.Rarity.Color;
            }
           
        }
    }
}
