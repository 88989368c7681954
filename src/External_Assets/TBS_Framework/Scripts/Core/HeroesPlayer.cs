/*
 * Pairs a turn driver with a hero: PlayerNumber and Play pass straight through to the wrapped
 * IPlayer. At combat start it refills mana and buffs the player's units, and it clears the spell
 * flag each new turn. Coroutines let hero effects run before and after each unit's turn and on
 * attacks, waiting for each triggered effect in list order. TurnOffEffects suppresses all of these
 * effect hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Scripts;
using _Scripts.Cards.Decks;
using _Scripts.Cards.Spells;
using _Scripts.Heroes;
using _Scripts.Heroes.HeroEffects;
using _Scripts.Players;
using _Scripts.Units;
using _Scripts.Units.UnitBuffs;
using Nordedor.Framework.Extensions;
using UnityEngine;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    [Serializable]
    public class HeroesPlayer : IHeroesPlayer
    {
        public IPlayer Player { get; set; }
        public IPlayerHero playerHero;
        public IPlayerHero PlayerHero => playerHero;

        public BasicEffects HeroEffects;

        public int PlayerNumber
        {
            // Reads and writes the wrapped Player, so it must be assigned before this is used.
            get => Player.PlayerNumber;
            set => Player.PlayerNumber = value;
        }

        public bool SpellCastThisTurn { get; set; }
        public Transform SpellOrigin { get; set; }

        public bool TurnOffEffects;

        public event EventHandler<DynamicHeroSpell> OnSpellCast;

        public void OnStartCombat(ICombatStateMachine grid)
        {
            playerHero.CurrentMana = playerHero.MaxMana;

            // Only units whose PlayerNumber matches this player's get the hero bonuses.
            grid.Units.Where(x => x.PlayerNumber == PlayerNumber).ToList().ForEach(x => { ApplyHeroBuffs(x, PlayerHero.Abilities); });
        }

        void ApplyHeroBuffs(IUnit unit, List<HeroUnitAbility> abilities)
        {
            // Each unit gets attack and defense buffs from the hero bonuses, then every ability
            // whose ShouldAplly check passes for it.
            unit.AddBuff(new AttackBuff(-1, (int)playerHero.AttackBonus));
            unit.AddBuff(new DefenseBuff(-1, (int)playerHero.DefenseBonus));
            abilities.Where(x => x.ShouldAplly(unit, PlayerHero)).ToList().ForEach(a => a.Apply(unit, PlayerHero));
        }

        public void OnNewTurn(ICombatStateMachine grid)
        {
            SpellCastThisTurn = false;
            if (!TurnOffEffects)
                HeroEffects.OnNewTurn(grid, PlayerHero);
        }
        public IEnumerator OnBeforeUnitPlay(ICombatStateMachine grid, IUnit unit)
        {
            // With effects off the coroutine ends at once, so callers waiting on it resume without
            // delay.
            if (TurnOffEffects) yield break;
            foreach (var heroEffect in HeroEffects.OnBeforeUnitPlayEffects)
            {
                // Yielding the effect's Play coroutine makes the caller wait for it to finish
                // before the next effect is checked.
                if (heroEffect.Trigger(grid, PlayerHero, unit))
                    yield return heroEffect.Play(grid, PlayerHero, unit);
            }

            // Always ends with one extra frame after the effects.
            yield return 0;
        }

        public IEnumerator OnAfterUnitPlay(ICombatStateMachine grid, IUnit unit)
        {
            if (TurnOffEffects) yield break;
            foreach (var heroEffect in HeroEffects.OnAfterUnitPlayEffects)
            {
                if (heroEffect.Trigger(grid, PlayerHero, unit))
                    yield return heroEffect.Play(grid, PlayerHero, unit);
            }

            yield return 0;
        }

        public IEnumerator OnUnitAttack(ICombatStateMachine grid, IUnit attacker, IUnit defender, AttackResult result)
        {
            if (TurnOffEffects) yield break;
            foreach (var heroEffect in HeroEffects.OnUnitPlayAttackEffects)
            {
                if (heroEffect.Trigger(grid, PlayerHero, attacker, defender, result))
                    yield return heroEffect.Play(grid, PlayerHero, attacker, defender, result);
            }

            yield return 0;
        }

        public void OnUnitDied(ICombatStateMachine grid, IUnit unit) { PlayerHero.ClearDeadUnits(); }
        
        public void SpellCast(SpellCard spell)
        {
            // First throws if the hero has no spell whose card id matches, so only the hero's own
            // spells may be passed.
            DynamicHeroSpell instance = PlayerHero.Spells.Collection.First(x => x.Spell.Card.Id == spell.Id);
            // The mana cost is taken from the card stats at the hero spell's level, so levelled
            // spells can cost differently.
            playerHero.CurrentMana -= spell.GetCardStats(instance.Stats.Level).ManaCost;
            SpellCastThisTurn = true;
            // Raised after mana and the flag are updated, so listeners see the post-cast state.
            OnSpellCast?.Invoke(this, instance);
        }

        public void Play(ICombatStateMachine combatStateMachine) { Player.Play(combatStateMachine); }
    }
}
