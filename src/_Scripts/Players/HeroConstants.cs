/*
 * Fixed tuning values for heroes: army size, spell count, unit bonuses, mana, stats per level, and
 * starting morale, luck and modifiers.
 */
namespace _Scripts.Players
{
    public static class HeroConstants
    {
        /// <summary>
        /// Army sizes satisfy minimum 3 ≤ base 4 ≤ maximum 6; HeroArmyLevelGrow is 3.
        /// </summary>
        public const int BaseHeroArmySize = 4;
        public const int MinHeroArmySize = 3;
        public const int MaxHeroArmySize = 6;
        public const int HeroArmyLevelGrow = 3;
        /// <summary>
        /// Spell counts run from a base of 2 to a maximum of 8, with HeroSpellCountGrow of 2.
        /// </summary>
        public const int HeroBaseSpellCount = 2;
        public const int HeroMaxSpellCount = 8;
        public const int HeroSpellCountGrow = 2;
        public const int HeroUnitAttackBonus = 5;
        public const int HeroUnitDefenseBonus = 5;
        public const int HeroMagicToManaModifier = 2;
        public const int HeroMagicBaseMana = 10;
        public const int HeroLevelUpStats = 5;
        /// <summary>
        /// Starting morale and luck are 0f; the last two modifiers are small fractions, 0.01 and
        /// 0.005.
        /// </summary>
        public const float HeroStartingMorale = 0f;
        public const float HeroStartingLuck = 0f;
        public const float HeroLeadershipMoraleModifier = 0.01f;
        public const float HeroLCriticalModifier = .005f;
    }
}
