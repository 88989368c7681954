/*
 * Tutorial condition asset that is met when the current hero's spell collection holds at least one
 * spell, read from the GameContext singleton on each check.
 */
using System.Linq;
using _Scripts.Boothstrap;
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.ScriptableAssets;
using UnityEngine;

namespace Nordedor.Framework.Tutorial.Conditions
{
    [CreateAssetMenu(menuName = "Tutorial/Conditions/HaveASpellOnHero", fileName = "HaveASpellOnHero")]
    public class HaveASpellOnHero : ScriptableCondition
    {
        public override bool IsConditionMet()
        {
            return SingletonMono<GameContext>.Instance.player.PlayerHero.Spells.Collection.Any();
        }
    }
}
