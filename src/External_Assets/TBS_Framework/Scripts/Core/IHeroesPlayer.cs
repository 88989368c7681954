/*
 * Hero player contract layered over IPlayer: it holds another IPlayer in Player, flags whether a
 * spell was cast this turn, and receives combat hooks along with the grid. The unit play and
 * attack hooks return IEnumerator so callers can run them as coroutines, while the start, turn and
 * death hooks return at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using _Scripts.Cards.Spells;
using _Scripts.Players;
using _Scripts.Spells;
using _Scripts.Units;
using UnityEngine;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// Payload pairing the casting hero with the spell it cast.
    /// </summary>
    public struct HeroSpellCastArgs
    {
        public IHeroesPlayer Hero;
        public DynamicHeroSpell Spell;
    }

    public interface IHeroesPlayer : IPlayer
    {
        IPlayer Player { get; set; }
        IPlayerHero PlayerHero { get; }
        bool SpellCastThisTurn { get; set; }
        Transform SpellOrigin { get; set; }
        event EventHandler<DynamicHeroSpell> OnSpellCast;


        void OnStartCombat(ICombatStateMachine grid);
        void OnNewTurn(ICombatStateMachine grid);
        IEnumerator OnBeforeUnitPlay(ICombatStateMachine grid, IUnit unit);
        IEnumerator OnAfterUnitPlay(ICombatStateMachine grid, IUnit unit);
        IEnumerator OnUnitAttack(ICombatStateMachine grid, IUnit attacker, IUnit defender, AttackResult resultModification);
        void OnUnitDied(ICombatStateMachine grid, IUnit unit);
        void SpellCast(SpellCard spell);
    }
}
