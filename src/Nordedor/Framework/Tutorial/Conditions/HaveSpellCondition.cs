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
            // True when the player owns a spell and the current hero carries none yet, so the first
            // spell's card shows Use (a spell won after the tutorial arena goes on the hero at once).
            var player = SingletonMono<GameContext>.Instance.player;
            return player.PlayerSpells.Any() && !player.PlayerHero.Spells.Collection.Any();
        }
    }
}
