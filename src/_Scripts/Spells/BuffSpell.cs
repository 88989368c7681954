/*
 * Defines a single-target spell that adds a buff, debuff or heal of an inspector-chosen type. Buff
 * and Heal spells target the caster's own units; other types target opposing units. Marking gives
 * each candidate a preview carrying only its resistance and highlights it as friendly or enemy.
 * SetTarget stores the target. The player-level CastRoutine checks the target is alive and active
 * and plays the cast effect. The inner routine then plays an effect on the target, waits for it
 * and adds a new buff built from the card stats. Description text is filled with Value, Duration,
 * both or neither, depending on HasValue and HasDuration.
 */
using External_Assets.TBS_Framework.Scripts.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Cards.Spells;
using _Scripts.Heroes.HeroEffects;
using _Scripts.Units;
using _Scripts.Units.UnitBuffs;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.ClassTypeReference;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.ObjectPooling;
using UnityEngine;

namespace _Scripts.Spells
{
    [CreateAssetMenu(menuName = "Heroes/Spells/BuffSpell")]
    public class BuffSpell : HeroSpell
    {
        [ClassExtends(typeof(IUnitBuff))]
        public ClassTypeReference BuffTypeReference;
        public UnitEffectPrefab SpellEffect;
        public Color BuffColor;

        /// <summary>
        /// Set by SetTarget with no preview; reset by the inner CastRoutine or by ClearTarget.
        /// </summary>
        private SpellTarget targettedUnit;

        /// <summary>
        /// Heals have no duration, matching CreateBuff, which gives Heal buffs a duration of 0.
        /// </summary>
        public override bool HasDuration => Type != SpellType.Heal;

        /// <summary>
        /// False when the configured type is one of these four buffs or a base of them, since
        /// IsAssignableFrom also accepts ancestors; descriptions for such spells then omit Value.
        /// </summary>
        public override bool HasValue => !BuffTypeReference.Type.IsAssignableFrom(typeof(MaximumDamageBuff)) 
                                         && !BuffTypeReference.Type.IsAssignableFrom(typeof(MinimumDamageDebuff))
                                         && !BuffTypeReference.Type.IsAssignableFrom(typeof(StunDebuff))
                                         && !BuffTypeReference.Type.IsAssignableFrom(typeof(EntanglementDebuff));

        public override bool NeedTarget()
        {
            return true;
        }

        protected override List<IUnit> GetTargets(ICombatStateMachine grid, int playerNumber)
        {
            // Heal and Buff spells pick allies; Debuff and any other type pick opponents.
            if (Type == SpellType.Buff || Type == SpellType.Heal)
            {
                return grid.Units.Where(x => x.PlayerNumber == playerNumber).ToList();
            }
            else
            {
                return grid.Units.Where(x => x.PlayerNumber != playerNumber).ToList();
            }
        }

        public override void SetTarget(SpellTarget unit, int magicStat, bool silent = false, int spellCardLevel = 1)
        {
            targettedUnit = unit;
        }

        public override void MarkAvaliableTargets(ICombatStateMachine grid, int playerNumber, int magicStat, int spellCardLevel = 1)
        {
            base.UnMarkAvaliableTargets(grid, playerNumber);
            var units = GetAvaliableTargets(grid, playerNumber);

            foreach (var unit in units)
            {
                unit.Target.OnUnitWasTargetted(this, CalcualtePrewiev(unit, magicStat, spellCardLevel));
                // Own units are marked friendly and others as enemies, so the same loop serves
                // both target groups.
                if (playerNumber == unit.Target.PlayerNumber)
                {
                    unit.Target.MarkAsFriendly();
                }
                else
                {
                    unit.Target.MarkAsReachableEnemy();
                }
            }
        }

        private AttackPrewiev CalcualtePrewiev(SpellTarget target, int magicStat, int spellCardLevel)
        {
            // No amounts are computed; the preview carries empty Maximum and Minimum results next
            // to the target's resistance.
            var prewiev = new AttackPrewiev
            {
                Resistance = target.Resistance,
                AttackIcon = Icon,
                Maximum = new AttackResult(),
                Minimum = new AttackResult()
            };
            return prewiev;
        }

        public override void UnMarkAvaliableTargets(ICombatStateMachine grid, int playerNumber)
        {
            base.UnMarkAvaliableTargets(grid, playerNumber);
            var units = GetAvaliableTargets(grid, playerNumber);

            foreach (var unit in units)
            {
                unit.Target.OnUnitUntargetted();
                unit.Target.UnMark();
            }
        }

        public override IEnumerator CastRoutine(ICombatStateMachine grid, IHeroesPlayer player, Transform from, Action finishedCallback, int spellCardLevel = 1)
        {
            //before cast check if unit is alive
            if (targettedUnit.Target.Instance == null || !targettedUnit.Target.Instance.gameObject.activeSelf)
            {
                // A destroyed or deactivated target ends the cast with only the callback: no
                // effect plays and no buff is added.
                finishedCallback?.Invoke();
                yield break;
            }
            yield return CastEffect(grid, player, from);
            yield return CastRoutine(grid, from, player.PlayerHero.Hero.Stats.Magic, spellCardLevel);
            SpellCast(player);
            finishedCallback?.Invoke();
        }

        public override IEnumerator CastRoutine(ICombatStateMachine grid, Transform from ,int magicStat, int spellCardLevel = 1)
        {
            // The effect is taken from the shared pool and placed on the target's transform.
            var effect = PrefabPool<UnitEffectPrefab>.Instance.GetEffect(this.SpellEffect, targettedUnit.Target.Instance.transform);
            yield return new WaitForSeconds(effect.WaitTime);
            // The buff is built at this point, so it uses the magic stat and card level passed to
            // this cast.
            targettedUnit.Target.AddBuff(CreateBuff(magicStat, spellCardLevel));
            // Reset here, so each cast needs a fresh SetTarget.
            targettedUnit = null;
        }

        public override void ClearTarget()
        {
            targettedUnit?.Target?.OnUnitUntargetted();
            targettedUnit = null;
        }

        public override string GetDescription(int level)
        {
            // Argument order depends on the case: {0} is Value whenever the spell has one,
            // otherwise Duration.
            if (this.HasDuration && this.HasValue) return string.Format(base.GetDescription(level), Card.GetCardStats(level).Value, Card.GetCardStats(level).Duration);
            if (!this.HasDuration && this.HasValue) return string.Format(base.GetDescription(level), Card.GetCardStats(level).Value);
            if (this.HasDuration && !this.HasValue) return string.Format(base.GetDescription(level), Card.GetCardStats(level).Duration);
            return base.GetDescription(level);
        }

        protected IUnitBuff CreateBuff(int magicStat, int spellCardLevel)
        {
            // Heals get a duration of 0; every other type takes the card's Duration for that
            // level.
            var duration = Type == SpellType.Heal ? 0 : Card.GetCardStats(spellCardLevel).Duration;
            var value = GetBuffValue(Card.GetCardStats(spellCardLevel), magicStat);
            // The configured type must implement IUnitBuff and have a public parameterless
            // constructor for Activator to create it.
            var buff = (IUnitBuff)Activator.CreateInstance(BuffTypeReference.Type);
            buff.Setup(duration, value);
            // Color.clear means no custom colour, leaving the buff's own colour untouched.
            if (this.BuffColor != Color.clear) buff.SetColor(this.BuffColor);
            buff.SetIcon(Icon);
            buff.SetDescription(Card.Description);
            return buff;
        }

        private int GetBuffValue(SpellCardStats stats, int magicStat)
        {
            if (this.Type == SpellType.Debuff)
            {
                // Debuffs carry a negated value, e.g. a Value of 3.4 gives -3.
                return Mathf.RoundToInt(-stats.Value);
            }
            if (this.Type == SpellType.Heal)
            {
                // Heals round first, then scale by magic clamped to 1..100, e.g. a Value of 2.6
                // with magic 7 gives 3 * 7 = 21, and with magic 0 gives 3.
                return Mathf.RoundToInt(stats.Value) * Mathf.Clamp(magicStat, 1, 100);
            }
            return Mathf.RoundToInt(stats.Value);
        }
    }
}
