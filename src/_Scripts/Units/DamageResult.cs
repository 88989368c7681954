/*
 * Damage roll with rolled, maximal and minimal values.
 */
namespace _Scripts.Units
{
    public struct DamageResult
    {
        public float RolledDamage;
        public float MaximalDamage;
        public float MinimalDamage;

    }
}
