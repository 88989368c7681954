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
            // True when the player owns a ranged unit and the current hero's army holds none yet, so its card
            // shows Use (a unit won after the tutorial arena goes into the hero's army at once).
            var player = SingletonMono<GameContext>.Instance.player;
            return player.PlayerArmy.Army.Any(x => x.UnitTemplate.UnitType.Ranged) && !player.PlayerHero.Units.Army.Any(x => x.UnitTemplate.UnitType.Ranged);
        }
    }
}
