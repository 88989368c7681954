/*
 * Buff that adds BuffValue to Defense on Apply and subtracts the same amount on Undo; a negative
 * value lowers defense. Apply and Undo must each run once, or Defense drifts.
 */
using UnityEngine;
using External_Assets.TBS_Framework.Scripts.Core;

namespace _Scripts.Units.UnitBuffs
{
    public class DefenseBuff : BuffBase, IUnitBuff
    {
        public override UnitStatType ModifiiedStat => UnitStatType.Defense;

        public DefenseBuff(){}

        public DefenseBuff(int duration, int value) : base(duration, value){}

        public override void Apply(IUnit unit)
        {
            base.Apply(unit);
            unit.UnitStats.Defense += BuffValue;
        }

        public override void Undo(IUnit unit)
        {
            base.Undo(unit);
            unit.UnitStats.Defense -= BuffValue;
        }
    }
}
