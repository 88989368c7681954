/*
 * Instant heal of BuffValue through unit.Heal. Unlike most buffs it skips BuffBase.Apply, and Undo
 * does nothing, so nothing is reverted.
 */
using UnityEngine;
using External_Assets.TBS_Framework.Scripts.Core;

namespace _Scripts.Units.UnitBuffs
{
    public class HealBuff : BuffBase, IUnitBuff
    {
        public override UnitStatType ModifiiedStat => UnitStatType.Health;

        public HealBuff(){}

        public HealBuff(int duration, int value) : base(duration, value){}

        public override void Apply(IUnit unit)
        {
            unit.Heal(BuffValue);
        }

        public override void Undo(IUnit unit)
        {
        }
    }
}
