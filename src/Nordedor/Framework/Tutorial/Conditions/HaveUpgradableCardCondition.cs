using System.Linq;
using _Scripts.Boothstrap;
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.ScriptableAssets;
using UnityEngine;

namespace Nordedor.Framework.Tutorial.Conditions
{
    [CreateAssetMenu(menuName = "Tutorial/Conditions/HaveUpgradableCardCondition", fileName = "HaveUpgradableCardCondition")]
    public class HaveUpgradableCardCondition : ScriptableCondition
    {
        public override bool IsConditionMet()
        {
            // True when at least one card in the player's army can be upgraded now.
            return SingletonMono<GameContext>.Instance.player.GetCardArmy().Any(x => x.Card.IsUpgradable);
        }
    }
}
