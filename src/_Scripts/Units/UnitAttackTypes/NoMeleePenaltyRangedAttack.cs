/*
 * Ranged ability whose damage is halved only when the target's front cell lies beyond AttackRange,
 * so close targets take full damage.
 */
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;

namespace _Scripts.Units.UnitAttackTypes
{
    [CreateAssetMenu(menuName = "Heroes/Units/Attacks/NoMeleePenaltyRangedAttack")]
	public class NoMeleePenaltyRangedAttack : RangedAttack
	{
		public override bool IsAbility => true;
        public override float GetDamageModifier(ICombatStateMachine battleGrid, IUnit myself, IUnit target)
        {
            float percent = 1;
            // e.g. range 6 at distance 7 gives 0.5, while distance 1 gives 1.
            if(myself.FrontCell.GetDistance(target.FrontCell) > myself.UnitStats.AttackRange)
                percent = 0.5f;
            
            return percent;
        }
	}
}
