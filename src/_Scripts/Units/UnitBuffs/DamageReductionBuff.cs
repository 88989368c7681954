/*
 * Damage-tagged buff with no stat change of its own; Apply and Undo are inherited from BuffBase.
 */
using UnityEngine;
using External_Assets.TBS_Framework.Scripts.Core;

namespace _Scripts.Units.UnitBuffs
{
    public class DamageReductionBuff : BuffBase, IUnitBuff
    {
        public override UnitStatType ModifiiedStat => UnitStatType.Damage;

        public DamageReductionBuff(){}

        public DamageReductionBuff(int duration, int value) : base(duration, value){}
    }
}
