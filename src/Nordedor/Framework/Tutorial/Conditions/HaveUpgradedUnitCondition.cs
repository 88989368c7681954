/*
 * Tutorial condition asset that is met once any card in the player's card army has a level above
 * 1, checked against the GameContext singleton each time.
 */
using System.Linq;
using _Scripts.Boothstrap;
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.ScriptableAssets;
using UnityEngine;

namespace Nordedor.Framework.Tutorial.Conditions
{
    [CreateAssetMenu(menuName = "Tutorial/Conditions/HaveUpgradedUnitCondition", fileName = "HaveUpgradedUnitCondition")]
    public class HaveUpgradedUnitCondition : ScriptableCondition
    {
        public override bool IsConditionMet()
        {
            return SingletonMono<GameContext>.Instance.player.GetCardArmy().Any(x => x.Card.CardStats.Level > 1);
        }
    }
}
