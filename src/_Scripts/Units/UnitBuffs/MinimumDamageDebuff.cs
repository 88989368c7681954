/*
 * Damage debuff that cancels against MaximumDamageBuff. If the unit already has one, Apply undoes
 * and removes it and removes this debuff too, so neither remains. Otherwise only BuffBase.Apply
 * runs.
 */
using UnityEngine;
using External_Assets.TBS_Framework.Scripts.Core;

namespace _Scripts.Units.UnitBuffs
{
    public class MinimumDamageDebuff : BuffBase, IUnitBuff
    {
        public override UnitStatType ModifiiedStat => UnitStatType.Damage;

        public MinimumDamageDebuff(){}

        public MinimumDamageDebuff(int duration, int value) : base(duration, value){}

        public override void Apply(IUnit unit)
        {
            if (ContainsBuff(unit.Buffs, typeof(MaximumDamageBuff)))
            {
                var maxDmg = GetBuff(unit.Buffs, typeof(MaximumDamageBuff));
                maxDmg.Undo(unit);
                unit.Buffs.Remove((IUnitBuff)maxDmg);
                unit.Buffs.Remove(this);
            }
            else
                base.Apply(unit);
        }
    }
}
