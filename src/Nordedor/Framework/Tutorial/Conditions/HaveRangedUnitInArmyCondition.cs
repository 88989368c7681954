/*
 * Tutorial condition asset that is met when the current hero's own army contains a ranged unit;
 * ranged units the player owns outside that army don't count.
 */
using System.Linq;
using _Scripts.Boothstrap;
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.ScriptableAssets;
using UnityEngine;

namespace Nordedor.Framework.Tutorial.Conditions
{
    [CreateAssetMenu(menuName = "Tutorial/Conditions/HaveRangedUnitInArmyCondition", fileName = "HaveRangedUnitInArmyCondition")]
    public class HaveRangedUnitInArmyCondition : ScriptableCondition
    {
        public override bool IsConditionMet()
        {
            return SingletonMono<GameContext>.Instance.player.PlayerHero.Units.Army.Any(x => x.UnitTemplate.UnitType.Ranged);
        }
    }
}
