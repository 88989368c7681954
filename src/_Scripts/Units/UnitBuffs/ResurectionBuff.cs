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
                // Continuing the example: healAmount fills the wounded unit, the remaining 19 revives
                // 1 unit and the leftover 9 one more at 9 health (capped by casualties).
                var remaining = BuffValue - healAmount;
                unit.Heal(healAmount);
                var revived = Mathf.Clamp(remaining / unit.MaxHealth, 0, casualties.Count);
                var restHeal = remaining % unit.MaxHealth;
                unit.AddStack(revived);
                // The top unit is full, so the leftover brings back one more, wounded unit.
                if (restHeal > 0 && revived < casualties.Count)
                {
                    unit.AddStack(1);
                    unit.CurrentHealth = restHeal;
                    unit.UpdateHealthBar();
                    revived++;
                }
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
