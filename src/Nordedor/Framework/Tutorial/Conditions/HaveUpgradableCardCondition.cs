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
            // True when the first upgradable card in the player's army, the one the steps lead to, can be
            // upgraded now: with the gold its upgrade costs (without it, Upgrade opens the shop).
            var context = SingletonMono<GameContext>.Instance;
            var card = context.player.GetCardArmy().FirstOrDefault(x => x.Card.IsUpgradable);
            return card != null && context.Gold.Value >= card.Card.UpgradeDetails.UpgradeCost;
        }
    }
}
