using System.Collections;
using _Scripts.Players;
using _Scripts.Units;
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;

namespace _Scripts.Heroes.HeroEffects
{
    /// <summary>
    /// One hero effect. Trigger decides whether it runs at that moment; Play runs it as a coroutine
    /// the battle waits for. By default nothing triggers.
    /// </summary>
    public abstract class HeroEffect : ScriptableObject
    {
        public virtual void OnNewTurn(ICombatStateMachine grid, IPlayerHero hero)
        {
        }

        public virtual bool Trigger(ICombatStateMachine grid, IPlayerHero hero, IUnit unit)
        {
            return false;
        }

        public virtual IEnumerator Play(ICombatStateMachine grid, IPlayerHero hero, IUnit unit)
        {
            yield break;
        }

        public virtual bool Trigger(ICombatStateMachine grid, IPlayerHero hero, IUnit attacker, IUnit defender, AttackResult result)
        {
            return false;
        }

        public virtual IEnumerator Play(ICombatStateMachine grid, IPlayerHero hero, IUnit attacker, IUnit defender, AttackResult result)
        {
            yield break;
        }
    }
}
