using System.Linq;
using _Scripts.Boothstrap;
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.ScriptableAssets;
using UnityEngine;

namespace Nordedor.Framework.Tutorial.Conditions
{
    [CreateAssetMenu(menuName = "Tutorial/Conditions/HaveARangedUnit", fileName = "HaveARangedUnit")]
    public class HaveARangedUnit : ScriptableCondition
    {
        public override bool IsConditionMet()
        {
            // Checks the player's whole army, not a hero's units, for any ranged unit.
            return SingletonMono<GameContext>.Instance.player.PlayerArmy.Army.Any(x => x.UnitTemplate.UnitType.Ranged);
        }
    }
}
