/*
 * Buff that shifts Movement and current movement points by BuffValue, clamped so Movement stays
 * between MinimumMove and MaximumMove. Undo subtracts the clamped amount.
 */
using UnityEngine;
using External_Assets.TBS_Framework.Scripts.Core;

namespace _Scripts.Units.UnitBuffs
{
    public class MovementBuff : BuffBase, IUnitBuff
    {
        public static int MinimumMove = 1;
        public static int MaximumMove = 10;

        public override UnitStatType ModifiiedStat => UnitStatType.Movement;

        public MovementBuff(){}

        public MovementBuff(int duration, int value) : base(duration, value){}

        public override void Apply(IUnit unit)
        {
            base.Apply(unit);
            if (unit.UnitStats.Movement + BuffValue < MinimumMove)
            {
                // BuffValue is overwritten so Undo reverses exactly what was applied, e.g.
                // Movement 3 with -5 becomes -2, leaving 1.
                BuffValue = -(unit.UnitStats.Movement - MinimumMove);
            }
            if (unit.UnitStats.Movement + BuffValue > MaximumMove)
            {
                // e.g. Movement 8 with +4 becomes +2, reaching 10.
                BuffValue = MaximumMove - unit.UnitStats.Movement;
            }
            unit.UnitStats.Movement += BuffValue;
            unit.MovementPoints += BuffValue;
        }

        public override void Undo(IUnit unit)
        {
            base.Undo(unit);
            unit.UnitStats.Movement -= BuffValue;
            unit.MovementPoints -= BuffValue;
        }
    }
}
