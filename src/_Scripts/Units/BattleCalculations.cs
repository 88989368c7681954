using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;

namespace _Scripts.Units
{
    /// <summary>
    /// Damage of one stack attacking another. Each attacking unit rolls between the minimum and
    /// maximum of its Damage stat; the sum is scaled by attack against defence (+5% per point
    /// of attack above the defence, up to +300%; -2.5% per point below, down to -70%) and by the
    /// attack type's modifier. The hero's luck gives 5% per point (at most 50%) to double it
    /// (critical hit); a negative morale is the chance to halve it (critical miss). The total is
    /// turned into killed units and the wound of the top unit by the defender's stack.
    /// </summary>
    public static class BattleCalculations
    {
        private class StackDamage : DamageCalcualtions
        {
        }

        private static StackDamage stackDamage;

        private static StackDamage Stack
        {
            get
            {
                if (stackDamage == null)
                {
                    stackDamage = ScriptableObject.CreateInstance<StackDamage>();
                }
                return stackDamage;
            }
        }

        public static AttackResult CalculateAttack(IUnit attacker, IUnit target, IHeroesPlayer player, float damageModifier, bool noCritical = false)
        {
            float roll = 0;
            float min = attacker.UnitStats.Damage.x;
            float max = Mathf.Max(min, attacker.UnitStats.Damage.y);
            for (int i = 0; i < attacker.UnitStackCount; i++)
            {
                roll += Random.Range(min, max);
            }
            float damage = roll * AttackFactor(attacker, target) * damageModifier;

            bool critical = false;
            bool miss = false;
            if (!noCritical)
            {
                critical = Random.value < CriticalChance(player);
                miss = !critical && Random.value < MissChance(player);
            }
            if (critical)
            {
                damage *= 2f;
            }
            else if (miss)
            {
                damage *= 0.5f;
            }

            var result = Stack.CalcResult(target, Mathf.Round(damage));
            result.IsCriticalHit = critical;
            result.IsCriticalMiss = miss;
            return result;
        }

        /// <summary>
        /// The results of the lowest and the highest roll, without critical hits or misses.
        /// </summary>
        public static AttackPrewiev CalculateAttackPreview(IUnit attacker, IUnit target, IHeroesPlayer player, float damageModifier)
        {
            float factor = AttackFactor(attacker, target) * damageModifier * attacker.UnitStackCount;
            float min = attacker.UnitStats.Damage.x;
            float max = Mathf.Max(min, attacker.UnitStats.Damage.y);
            return new AttackPrewiev
            {
                Minimum = Stack.CalcResult(target, Mathf.Round(min * factor)),
                Maximum = Stack.CalcResult(target, Mathf.Round(max * factor)),
                Resistance = 0
            };
        }

        private static float AttackFactor(IUnit attacker, IUnit target)
        {
            float difference = attacker.UnitStats.Attack - target.UnitStats.Defense;
            return difference >= 0
                ? 1f + Mathf.Min(difference * 0.05f, 3f)
                : 1f - Mathf.Min(-difference * 0.025f, 0.7f);
        }

        private static float CriticalChance(IHeroesPlayer player)
        {
            if (player == null || player.PlayerHero == null || player.PlayerHero.Hero == null)
            {
                return 0f;
            }
            return Mathf.Clamp(player.PlayerHero.Hero.Stats.Luck * 0.05f, 0f, 0.5f);
        }

        private static float MissChance(IHeroesPlayer player)
        {
            if (player == null || player.PlayerHero == null)
            {
                return 0f;
            }
            return Mathf.Clamp(-player.PlayerHero.Morale, 0f, 0.5f);
        }
    }
}
