/*
 * Defines a single-target damage spell asset that targets units of other players. Marking gives
 * each candidate a damage preview from DamageCalcualtaions and highlights it as an enemy.
 * SetTarget stores the chosen target in a field. The player-level CastRoutine checks that target
 * still exists and plays the cast effect. The inner CastRoutine fires the projectile and applies
 * the calculated damage, after which the outer routine clears the target, reports the cast to the
 * player and invokes the callback.
 */
using External_Assets.TBS_Framework.Scripts.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Heroes.HeroEffects;
using _Scripts.Units;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _Scripts.Spells
{
    [CreateAssetMenu(menuName = "Heroes/Spells/AttackSpell")]
    public class AttackSpell : HeroSpell
    {
        public float DamageModifier;
        public TargettedEffectPrefab Projectile;
        public SpellsCalculation DamageCalcualtaions;

        /// <summary>
        /// Both cast routines read this, so SetTarget must be called before casting.
        /// </summary>
        private SpellTarget targettedUnit;

        public override bool HasDuration => false;
        public override bool HasValue => true;

        public override bool NeedTarget()
        {
            return true;
        }

        protected override List<IUnit> GetTargets(ICombatStateMachine grid, int playerNumber)
        {
            return grid.Units.Where(x => x.PlayerNumber != playerNumber).ToList();
        }

        public override void MarkAvaliableTargets(ICombatStateMachine grid, int playerNumber, int magicStat, int spellCardLevel = 1)
        {
            // Calls the base implementation, which is empty, rather than this class's override, so
            // existing marks are not cleared here.
            base.UnMarkAvaliableTargets(grid, playerNumber);
            var units = GetAvaliableTargets(grid, playerNumber);

            foreach (var unit in units)
            {
                unit.Target.OnUnitWasTargetted(this, CalcualtePrewiev(unit, magicStat, spellCardLevel));
                unit.Target.MarkAsReachableEnemy();
            }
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

        public override void SetTarget(SpellTarget unit, int magicStat, bool silent = false, int spellCardLevel = 1)
        {
            // Removes the preview from the previously targeted unit before switching.
            targettedUnit?.Target?.OnUnitUntargetted();
            targettedUnit = unit;
            // Silent mode records the target without showing a preview on it.
            if (!silent) targettedUnit.Target.OnUnitWasTargetted(this, CalcualtePrewiev(targettedUnit, magicStat, spellCardLevel));
        }

        public override void ClearTarget()
        {
            targettedUnit?.Target?.OnUnitUntargetted();
            targettedUnit = null;
        }

        public override string GetDescription(int level)
        {
            // The base description is a format string whose {0} receives the card's Value at that
            // level.
            return string.Format(base.GetDescription(level), Card.GetCardStats(level).Value);
        }

        private AttackPrewiev CalcualtePrewiev(SpellTarget target, int magicStat, int spellCardLevel)
        {
            var prewiev = this.DamageCalcualtaions.CalcualtePrewiev(Card.GetCardStats(spellCardLevel), target, magicStat, 1);
            // The spell icon is attached so the preview shows which spell it belongs to.
            prewiev.AttackIcon = Icon;
            return prewiev;
        }

        public override IEnumerator CastRoutine(ICombatStateMachine grid, IHeroesPlayer player, Transform from, Action finishedCallback, int spellCardLevel = 1)
        {
            //before cast check if unit is alive
            if (targettedUnit.Target.Instance == null)
            {
                // The callback still fires when the target is gone, so the caller is notified
                // either way.
                finishedCallback?.Invoke();
                yield break;
            }
            targettedUnit.Target.OnUnitUntargetted();
            yield return CastEffect(grid, player, from);
            yield return CastRoutine(grid, from, player.PlayerHero.Hero.Stats.Magic, spellCardLevel);
            // Reset before reporting the cast, so no target carries over into the next cast.
            targettedUnit = null;
            SpellCast(player);
            finishedCallback?.Invoke();
        }

        public override IEnumerator CastRoutine(ICombatStateMachine grid, Transform from, int magicStat, int spellCardLevel = 1)
        {
            yield return Shoot(from, targettedUnit.Target);
            // Damage is computed after the projectile's wait, from the same card stats and magic
            // stat that the preview used.
            var attackValue = this.DamageCalcualtaions.CalculateDamage(this.Card.GetCardStats(spellCardLevel), targettedUnit, magicStat);
            yield return targettedUnit.Target.Defend(null, attackValue);
        }

        private IEnumerator Shoot(Transform from, IUnit to)
        {
            // The projectile is instantiated under the caster's parent transform.
            var attack = Instantiate(this.Projectile, from.transform.parent);
            // Aims a quarter of the way up the target, e.g. a UnitHeight of 2 gives an offset of
            // 0.5.
            var vector = new Vector3(0, to.Template.UnitHeight * 0.25f, 0);
            attack.Shoot(to.Instance.transform, vector);
            yield return new WaitForSeconds(attack.WaitTime);
        }
    }
}
