/*
 * Tutorial condition asset that is met when any of the player's heroes still has stat points to
 * distribute, and is false when the player has no heroes.
 */
using System.Linq;
using _Scripts.Boothstrap;
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.ScriptableAssets;
using UnityEngine;

namespace Nordedor.Framework.Tutorial.Conditions
{
    [CreateAssetMenu(menuName = "Tutorial/Conditions/HaveHeroForLevelUp", fileName = "HaveHeroForLevelUp")]
    public class HaveHeroForLevelUp : ScriptableCondition
    {
        public override bool IsConditionMet()
        {
            return SingletonMono<GameContext>.Instance.player.PlayerHeroes.Any(x => x.StatsToDistribute > 0);
        }
    }
}
