/*
 * Ranged attack behavior. A shooter with no adjacent enemy can hit any unit. A blocked shooter,
 * meaning one with an enemy in a cell next to any cell it occupies, can only hit targets whose
 * front cell is at distance 1 or less. When unblocked it fires a projectile before the target
 * defends; when blocked it plays a melee animation instead. Damage is halved beyond AttackRange or
 * at distance 1 or less. The unit counterattacks only while blocked, and moving sets its action
 * points to 0.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Heroes.HeroEffects;
using _Scripts.UI.Prefabs;
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;

namespace _Scripts.Units.UnitAttackTypes
{
    [CreateAssetMenu(menuName = "Heroes/Units/Attacks/RangedAttack")]
    public class RangedAttack : BasicAttack
    {
        public ProjectilePrefabService ProjectileService;
        public Sprite HalfAttackIcon;

        public override bool AttackNeedsPositioning => false;

        public override bool IsUnitReachableForAttack(ICombatStateMachine battleGrid
            , IUnit myself, IUnit other, Cell sourceCell, List<Cell> reachablePaths)
        {
            // A target is reachable if the shooter is not blocked. If it is blocked, only targets
            // whose front cell is within distance 1 of its own are reachable.
            return !IsBlocked(battleGrid, myself) || !(myself.FrontCell.GetDistance(other.FrontCell) > 1);
        }

        protected override bool IsInAttackRange(ICombatStateMachine battleGrid,
            IUnit myself, IUnit target, Cell fromCell)
        {
            // Same rule as reachability, measured from the unit's current front cell regardless of
            // fromCell.
            return !IsBlocked(battleGrid, myself) || !(myself.FrontCell.GetDistance(target.FrontCell) > 1);
        }

        public override IEnumerator CounterAttack(ICombatStateMachine battleGrid, IUnit myself, IUnit target)
        {
            // An unblocked shooter makes no counter. Yielding 0 just ends the coroutine without
            // any retaliation.
            if (IsBlocked(battleGrid, myself))
            {
                yield return base.CounterAttack(battleGrid, myself, target);
            }
            else
            {
                yield return 0;
            }
        }
        
        public override AttackPrewiev GetAttackPrewiev(ICombatStateMachine battleGrid, IUnit myself, IUnit target)
        {
            // The preview uses this class's damage modifier. The icon turns to HalfAttackIcon only
            // when the target is beyond AttackRange.
            var attacker = battleGrid.GetPlayer(myself.PlayerNumber);
            var prewiev = BattleCalculations.CalculateAttackPreview(myself, target, attacker,
                GetDamageModifier(battleGrid, myself, target));
            prewiev.AttackIcon = myself.FrontCell.GetDistance(target.FrontCell) <= myself.UnitStats.AttackRange
                ? myself.UnitType.Icon
                : HalfAttackIcon;
            return prewiev;
        }

        /// <summary>
        /// Collects the distinct neighbours of every cell the unit occupies. It stops at the first
        /// neighbour occupied by a unit of another player. Allied units never count as blocking.
        /// </summary>
        protected bool IsBlocked(ICombatStateMachine battleGrid, IUnit myself)
        {
            var blocked = false;
            foreach (var neigbour in myself.OccupiedCells.SelectMany(c => c.GetNeighbours(battleGrid.Cells)).Distinct())
            {
                var unitOnCell = battleGrid.Units.Where(x => !(x.PlayerNumber == myself.PlayerNumber))
                    .FirstOrDefault(x => x.OccupiedCells.Contains(neigbour));
                blocked = blocked || unitOnCell != null && unitOnCell.PlayerNumber != myself.PlayerNumber;
                if (blocked)
                {
                    break;
                }
            }

            return blocked;
        }

        /// <summary>
        /// The two conditions each set 0.5 and do not stack. With AttackRange 6, distance 4 gives
        /// 1.0, distance 8 gives 0.5 and distance 1 gives 0.5.
        /// </summary>
        public override float GetDamageModifier(ICombatStateMachine battleGrid, IUnit myself, IUnit target)
        {
            var modifier = 1.0f;
            if (myself.FrontCell.GetDistance(target.FrontCell) > myself.UnitStats.AttackRange)
            {
                modifier = 0.5f;
            }

            if (myself.FrontCell.GetDistance(target.FrontCell) <= 1)
            {
                modifier = 0.5f;
            }

            return modifier;
        }

        public override IEnumerator AttackCourutine(ICombatStateMachine battleGrid, IUnit myself, IUnit target,
            AttackResult result)
        {
            // BeforeAttack runs first. Only the initiating attack clears MovementPoints; a counter
            // leaves them unchanged.
            yield return BeforeAttack(battleGrid, myself, target, result);
            if (!result.IsCounter)
            {
                myself.MovementPoints = 0;
            }

            // Blocked state is checked again at attack time, and it picks between the projectile
            // and the melee animation.
            if (!IsBlocked(battleGrid, myself))
            {
                yield return Shoot(myself, target);
                yield return target.Defend(myself, result);
            }
            else
            {
                yield return AnimateAttack(myself, target, target.DefensePoints > 0);
                yield return target.Defend(myself, result);
            }

            yield return AttackComplete(battleGrid, myself, target, result);
        }

        public override void UnitMoved(ICombatStateMachine battleGrid, IUnit myself, List<Cell> path)
        {
           // Any move spends all action points.
           myself.ActionPoints = 0;
        }

        protected IEnumerator Shoot(IUnit fromUnit, IUnit to)
        {
            // The projectile is parented under the shooter's parent when the shooter's offset y is
            // greater than the target's, and under the target's parent otherwise.
            var unitParent = fromUnit.Instance;
            var projectile = ProjectileService.GetProjectile(fromUnit.Template,
                fromUnit.FrontCell.OffsetCoord.y > to.FrontCell.OffsetCoord.y
                    ? unitParent.transform.parent
                    : to.Instance.transform.parent);
            // Both ends of the flight are raised by 65% of the shooter template's UnitHeight. A
            // height of 2 gives an offset of 1.3.
            var orientationOffset = new Vector3(0, fromUnit.Template.UnitHeight * 0.65f);
            projectile.SetOrientation(fromUnit.Orientation);

            projectile.transform.position = unitParent.transform.position;
            projectile.LocalShoot(to.Instance.transform, orientationOffset, orientationOffset);
            fromUnit.Animator.SetAttacking(true, 1f);
            // Waiting WaitTime here makes the caller's Defend follow the projectile's flight.
            yield return new WaitForSeconds(projectile.WaitTime);
        }
    }
}
