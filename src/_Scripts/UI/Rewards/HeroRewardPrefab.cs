/*
 * Fills a reward card for a hero with its name, a count of 1 and its icon. It marks the hero new
 * when no owned hero's Id equals the hash of the hero object's name.
 */
using System.Linq;
using _Scripts.Rewards;
using _Scripts.Players;
using Nordedor.Framework.MetaRewards.Amounts;

namespace _Scripts.UI.Rewards
{
    public class HeroRewardPrefab : RewardPrefab
    {
        public override void SetupDetails(RewardAmount value, PlayerDetails player)
        {
            var hero = ((HeroRewardAmount) value).Hero;
            RewardDetail.SetDetails(hero.Name, "1", hero.Icon);
            SetNew(player.PlayerHeroes.All(x => x.Id != hero.name.GetHashCode()));
        }
    }
}
