/*
 * Debuff that pins a unit in place. Apply saves Movement and zeroes it along with the current
 * movement points. Undo restores both to the saved value.
 */
using UnityEngine;
using External_Assets.TBS_Framework.Scripts.Core;
using _Scripts.Game.Units;

namespace _Scripts.Units.UnitBuffs
{
    public class EntanglementDebuff : BuffBase, IUnitBuff
    {
        private int movement;

        public override UnitStatType ModifiiedStat => UnitStatType.Movement;

        public EntanglementDebuff(){}

        public EntanglementDebuff(int duration, int value) : base(duration, value){}

        public override void Apply(IUnit unit)
        {
            base.Apply(unit);
            movement = unit.UnitStats.Movement;
            unit.UnitStats.Movement = 0;
            unit.MovementPoints = 0;
        }

        public override void Undo(IUnit unit)
        {
            base.Undo(unit);
            unit.UnitStats.Movement = movement;
            // Movement points go back to the full saved Movement, not to what was left before
            // Apply.
            unit.MovementPoints = movement;
        }
    }
}
