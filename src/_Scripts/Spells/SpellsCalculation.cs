using _Scripts.Cards.Spells;
using _Scripts.Units;
using UnityEngine;

namespace _Scripts.Spells
{
    /// <summary>
    /// Damage of an attack spell: the card's Value per point of the hero's magic (at least 1, at
    /// most 100), reduced by the target's resistance in percent, then turned into killed units and
    /// the wound of the top unit by the target's stack.
    /// </summary>
    [CreateAssetMenu(menuName = "Heroes/Spells/Spells Calculation")]
    public class SpellsCalculation : DamageCalcualtions
    {
        public AttackResult CalculateDamage(SpellCardStats stats, SpellTarget target, int magicStat)
        {
            return CalcResult(target.Target, GetDamage(stats, target, magicStat, 1));
        }

        /// <summary>
        /// Spell damage does not vary, so the minimum and maximum are the same; multiplier scales it
        /// (1 for a single cast).
        /// </summary>
        public AttackPrewiev CalcualtePrewiev(SpellCardStats stats, SpellTarget target, int magicStat, int multiplier)
        {
            var result = CalcResult(target.Target, GetDamage(stats, target, magicStat, multiplier));
            return new AttackPrewiev
            {
                Minimum = result,
                Maximum = result,
                Resistance = target.Resistance
            };
        }

        private static float GetDamage(SpellCardStats stats, SpellTarget target, int magicStat, int multiplier)
        {
            float damage = stats.Value * Mathf.Clamp(magicStat, 1, 100) * multiplier;
            return Mathf.Round(damage * Mathf.Clamp01((100f - target.Resistance) / 100f));
        }
    }
}
