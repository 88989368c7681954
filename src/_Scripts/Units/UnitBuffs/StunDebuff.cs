/*
 * Debuff that stops a unit from moving or acting. Apply saves the Movement and ActionPoints stats
 * and zeroes them along with the current points. Undo restores the stats and refills the current
 * points to the saved values.
 */
using UnityEngine;
using External_Assets.TBS_Framework.Scripts.Core;
using _Scripts.Game.Units;

namespace _Scripts.Units.UnitBuffs
{
    public class StunDebuff : BuffBase, IUnitBuff
    {
        private int movement;
        /// <summary>
        /// Holds the saved ActionPoints stat.
        /// </summary>
        private int attack;

        public override UnitStatType ModifiiedStat => UnitStatType.Movement;

        public StunDebuff(){}

        public StunDebuff(int duration, int value) : base(duration, value){}
 
        public override void Apply(IUnit unit)
        {
            base.Apply(unit);
            movement = unit.UnitStats.Movement;
            unit.UnitStats.Movement = 0;
            attack = unit.UnitStats.ActionPoints;
            unit.UnitStats.ActionPoints = 0;
            unit.MovementPoints = 0;
            unit.ActionPoints = 0;
        }

        public override void Undo(IUnit unit)
        {
            base.Undo(unit);
            unit.UnitStats.Movement = movement;
            unit.UnitStats.ActionPoints = attack;
            unit.MovementPoints = movement;
            // Current points are refilled in full, whatever was left before the stun.
            unit.ActionPoints = attack;
        }
    }
}
