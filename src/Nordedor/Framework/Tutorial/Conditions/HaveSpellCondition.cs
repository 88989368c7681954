using System.Linq;
using _Scripts.Boothstrap;
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.ScriptableAssets;
using UnityEngine;

namespace Nordedor.Framework.Tutorial.Conditions
{
    [CreateAssetMenu(menuName = "Tutorial/Conditions/HaveSpellCondition", fileName = "HaveSpellCondition")]
    public class HaveSpellCondition : ScriptableCondition
    {
        public override bool IsConditionMet()
        {
            // True when the player owns any spell at all, whether or not a hero carries it.
            return SingletonMono<GameContext>.Instance.player.PlayerSpells.Any();
        }
    }
}
