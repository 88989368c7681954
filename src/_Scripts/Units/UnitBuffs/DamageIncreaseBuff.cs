/*
 * Buff that raises both damage bounds by BuffValue percent, rounded to whole numbers, and writes
 * back the saved bounds on Undo.
 */
using UnityEngine;
using External_Assets.TBS_Framework.Scripts.Core;

namespace _Scripts.Units.UnitBuffs
{
    public class DamageIncreaseBuff : BuffBase, IUnitBuff
    {
        /// <summary>
        /// Damage before Apply. Undo restores it, dropping any damage changes made in between.
        /// </summary>
        private Vector2 BaseDamage;

        public override UnitStatType ModifiiedStat => UnitStatType.Damage;

        public DamageIncreaseBuff(){}

        public DamageIncreaseBuff(int duration, int value) : base(duration, value){}

        public override void Apply(IUnit unit)
        {
            base.Apply(unit);
            BaseDamage = new Vector2(unit.UnitStats.Damage.x, unit.UnitStats.Damage.y);
            // e.g. BuffValue 25 gives 1.25, so damage 3–5 becomes 4–6 (3.75 and 6.25 rounded).
            var toPercent = 1 + BuffValue / 100f;
            unit.UnitStats.Damage = new Vector2(Mathf.RoundToInt(unit.UnitStats.Damage.x * toPercent),
                Mathf.RoundToInt(unit.UnitStats.Damage.y * toPercent));
        }

        public override void Undo(IUnit unit)
        {
            base.Undo(unit);
            unit.UnitStats.Damage = BaseDamage;
        }
    }
}
