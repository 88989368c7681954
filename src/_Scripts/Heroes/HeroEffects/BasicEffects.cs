using System.Collections.Generic;
using _Scripts.Players;
using _Scripts.Units;
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;

namespace _Scripts.Heroes.HeroEffects
{
    /// <summary>
    /// The hero effects of a battle side, by the moment they run: at each new turn, before and
    /// after each of the side's units plays, and when one of its units attacks.
    /// </summary>
    [CreateAssetMenu(menuName = "Heroes/Heroes/Basic Effects")]
    public class BasicEffects : ScriptableObject
    {
        public List<HeroEffect> OnNewTurnEffects = new List<HeroEffect>();
        public List<HeroEffect> OnBeforeUnitPlayEffects = new List<HeroEffect>();
        public List<HeroEffect> OnAfterUnitPlayEffects = new List<HeroEffect>();
        public List<HeroEffect> OnUnitPlayAttackEffects = new List<HeroEffect>();

        public void OnNewTurn(ICombatStateMachine grid, IPlayerHero hero)
        {
            foreach (var effect in OnNewTurnEffects)
            {
                if (effect != null)
                {
                    effect.OnNewTurn(grid, hero);
                }
            }
        }
    }
}
