using _Scripts.Game.Units;
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;

namespace _Scripts.Units.UnitBuffs
{
    public class ResurectionBuff : BuffBase, IUnitBuff
    {
        public override UnitStatType ModifiiedStat => UnitStatType.Health;

        public ResurectionBuff()
        {
        }

        public ResurectionBuff(int duration, int value) : base(duration, value)
        {
        }

        public override void Apply(IUnit unit)
        {
            // Heal is capped at missing health. Example: max 10, current 4, value 25 gives
            // healAmount 6.
            var healAmount = unit.MaxHealth - unit.CurrentHealth;
            if (BuffValue < healAmount)
                healAmount = BuffValue;

            UnitCombat casualties = unit.GetCasualties();
            // Revival happens only when the value covers at least one full unit and there are
            // casualties to bring back.
            if (casualties != null && casualties.HasLoos && BuffValue >= unit.MaxHealth)
            {
                // Continuing the example: remaining 19 revives 1 stack (capped by casualties) and
                // heals the leftover 9; healAmount itself is not applied on this path.
                var remaining = BuffValue - healAmount;
                var revived = Mathf.Clamp(remaining / unit.MaxHealth, 0, casualties.Count);
                var restHeal = remaining % unit.MaxHealth;
                unit.AddStack(revived);
                unit.Heal(restHeal);
                casualties.Count -= revived;
                return;
            }
            unit.Heal(healAmount);
        }

        public override void Undo(IUnit unit)
        {
        }
    }
}
