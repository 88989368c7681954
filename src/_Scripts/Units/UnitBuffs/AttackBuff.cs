/*
 * Attack buff: applying it adds BuffValue to the unit's Attack stat after the base tint, and
 * undoing it subtracts the same amount after removing the tint.
 */
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;

namespace _Scripts.Units.UnitBuffs
{
	public class AttackBuff : BuffBase, IUnitBuff
	{
		public override UnitStatType ModifiiedStat => UnitStatType.Attack;

		public AttackBuff()
		{
		}

		public AttackBuff(int duration, int value) : base(duration, value)
		{
		}

		public override void Apply(IUnit unit)
		{
			base.Apply(unit);
			unit.UnitStats.Attack += BuffValue;
		}

		public override void Undo(IUnit unit)
		{
			base.Undo(unit);
			unit.UnitStats.Attack -= BuffValue;
		}
	}
}
