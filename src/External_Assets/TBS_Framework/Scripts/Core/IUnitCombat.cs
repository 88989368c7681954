/*
 * Combat contract for a unit. GetAttackPositions narrows a list of movable cells for a given
 * target, and CanAttackTargetFrom tests a single source cell, while AttackNeedsPositioning tells
 * whether such positioning applies. Defend returns IEnumerator, so it can run as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using _Scripts.Units;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    public interface IUnitCombat
    {
        bool CanAttack { get; }
        bool IsAttacking { get; set; }
        bool AttackNeedsPositioning { get; }
        bool CanAttackTargetFrom(IUnit other, Cell sourceCell);
        List<Cell> GetAttackPositions(IUnit other, List<Cell> moveablePaths);
        bool CanAttackTarget(IUnit target);
        IEnumerator Defend(IUnit attacker, AttackResult damage);
        void DealDamage(IUnit other);
        void OnUnitDestroyed(AttackResult result);
        void OnUnitWasAttacked(IUnit attacker, IUnit defender, AttackResult result);
        void OnUnitHitTarget();
    }
}
