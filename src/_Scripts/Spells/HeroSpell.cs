/*
 * Abstract base asset for hero spells, tied to a SpellCard that supplies their Id, stats and
 * description. Subclasses choose candidate units and decide how targets are held and cast. This
 * class turns candidates into SpellTarget entries carrying each unit's resistance, and offers an
 * IUnit overload of SetTarget that builds such an entry. It also plays the pooled cast effect at
 * the caster and waits for it, and reports a finished cast to the player. Marking hooks and the
 * danger value are defaults that subclasses may override.
 */
using External_Assets.TBS_Framework.Scripts.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Cards.Spells;
using _Scripts.Heroes.HeroEffects;
using _Scripts.Units;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.ObjectPooling;
using UnityEngine;

namespace _Scripts.Spells
{
    [UniqueId]
    public abstract class HeroSpell : ScriptableObject
    {
        public Sprite Icon;
        public int SpellLevel;
        public SpellCard Card;
        public UnitEffectPrefab CastEffectPrefab;
        public SpellType Type;

        /// <summary>
        /// Reads and writes through Card, so setting Id changes the card's Id, and Card must be
        /// assigned.
        /// </summary>
        public int Id { get { return Card.Id; } set { Card.Id = value; } }
        
        public abstract bool HasDuration { get; }
        public abstract bool HasValue { get; }
        public abstract bool NeedTarget();

        protected abstract List<IUnit> GetTargets(ICombatStateMachine grid, int playerNumber);
        public abstract void ClearTarget();

        public abstract void SetTarget(SpellTarget unit, int magicStat, bool silent = false, int spellCardLevel = 1);

        public abstract IEnumerator CastRoutine(ICombatStateMachine grid, IHeroesPlayer player, Transform from,
            Action finishedCallback, int spellCardLevel = 1);
        public abstract IEnumerator CastRoutine(ICombatStateMachine grid, Transform from ,int magicStat, int spellCardLevel = 1);

        public virtual float SpellDangerValue()
        {
            return 100f;
        }

        public virtual List<SpellTarget> GetAvaliableTargets(ICombatStateMachine grid, int playerNumber)
        {
            var spellTargetList = GetTargets(grid, playerNumber).Select(x => new SpellTarget() { Target = x, Resistance = x.SpellResistance(this) }).ToList();
            foreach (var unit in spellTargetList)
            {
                // Resistance of 100 or more makes a unit untargetable, e.g. 99 passes and 100 does
                // not; such units stay in the list, flagged.
                unit.CanBeTragetted = unit.Resistance < 100;
            }
            return spellTargetList;
        }

        public virtual void MarkAvaliableTargets(ICombatStateMachine grid, int playerNumber, int magicStat, int spellCardLevel = 1)
        {
            
        }

        public virtual void UnMarkAvaliableTargets(ICombatStateMachine grid, int playerNumber)
        {
           
        }

        public virtual void SetTarget(IUnit unit, int magicStat, bool silent = false, int spellCardLevel = 1)
        {
            var resistance = unit.SpellResistance(this);
            // Uses the same threshold of 100 as GetAvaliableTargets, so both paths agree on
            // targetability.
            var spell = new SpellTarget() { Target = unit, Resistance = resistance, CanBeTragetted = resistance < 100};
            // Dispatches to the subclass's SpellTarget overload, which does the actual storing.
            this.SetTarget(spell, magicStat, silent, spellCardLevel);
        }

        public virtual IEnumerator CastEffect(ICombatStateMachine grid, IHeroesPlayer player, Transform from)
        {
            var effect = PrefabPool<UnitEffectPrefab>.Instance.GetEffect(this.CastEffectPrefab, from);
            // Waiting for the effect's WaitTime lets callers that yield on this routine resume
            // after the effect.
            yield return new WaitForSeconds(effect.WaitTime);
        }

        public virtual void SpellCast(IHeroesPlayer player, int spellCardLevel = 1)
        {
            player.SpellCast(Card);
        }

        public virtual string GetDescription(int level)
        {
            return Card.Description;
        }
    }
}
