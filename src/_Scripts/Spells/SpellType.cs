/*
 * Spell kinds: Attack, Buff, Heal, Debuff or AttackBuff.
 */
namespace _Scripts.Spells
{
    public enum SpellType
    {
        Attack,
        Buff,
        Heal,
        Debuff,
        AttackBuff
    }
}
