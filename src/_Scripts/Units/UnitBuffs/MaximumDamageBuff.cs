/*
 * Damage buff that cancels against MinimumDamageDebuff. If the unit already has one, Apply undoes
 * and removes it and removes this buff as well, so neither remains. Otherwise only BuffBase.Apply
 * runs.
 */
using UnityEngine;
using External_Assets.TBS_Framework.Scripts.Core;

namespace _Scripts.Units.UnitBuffs
{
    public class MaximumDamageBuff : BuffBase, IUnitBuff
    {
        public override UnitStatType ModifiiedStat => UnitStatType.Damage;

        public MaximumDamageBuff(){}

        public MaximumDamageBuff(int duration, int value) : base(duration, value){}

        public override void Apply(IUnit unit)
        {
            if (ContainsBuff(unit.Buffs, typeof(MinimumDamageDebuff)))
            {
                var minDmgBuff = GetBuff(unit.Buffs, typeof(MinimumDamageDebuff));
                minDmgBuff.Undo(unit);
                unit.Buffs.Remove((IUnitBuff)minDmgBuff);
                unit.Buffs.Remove(this);
            }
            else
                base.Apply(unit);
        }
    }
}
