/*
 * Hero definition asset holding art, fraction, base and maximum stats, rarity, type and abilities
 * unlocked by level. GetAbilities filters the level list for a given hero level. Clone creates a
 * separate in-memory Hero with its own stat objects.
 */
using System.Collections.Generic;
using System.Linq;
using _Scripts.Currencies;
using _Scripts.Fractions;
using _Scripts.Help;
using Nordedor.Framework.Core.ClassTypeReference;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Localization;
using Nordedor.Framework.Core.Model;
using Nordedor.Framework.Currencies;
using Nordedor.Framework.MetaCards;
using Nordedor.Framework.MetaRewards;
using UnityEngine;

namespace _Scripts.Heroes
{
    [CreateAssetMenu(menuName = "Heroes/Heroes/Hero")]
    public class Hero : ScriptableObject
    {
        public Sprite Icon;
        public Sprite Avatar;
        public Fraction Fraction;
        public HeroStats Stats;
        public HeroStats MaxsStats;
        [SerializeField]  private TextReference heroName;
        public string Description;
        /// <summary>
        /// Falls back to the asset's object name when no localized text reference is assigned.
        /// </summary>
        public string Name => heroName !=null ? heroName.Value : name;

        public int MaxLevel;
        public GameCardRarity Rarity;
        [BetterList("Level {0}", "Level")]
        public List<LevelBasedHeroAbility> LevelBasedAbilities = new List<LevelBasedHeroAbility>();
        public HeroType Type;

        /// <summary>
        /// Returns each ability whose unlock Level is at or below the given level, in list order.
        /// For example, entries at levels 1, 3 and 5 with level 3 give the first two; a level below
        /// every entry gives an empty list.
        /// </summary>
        public List<HeroUnitAbility> GetAbilities(int level)
        {
            return LevelBasedAbilities.Where(x => x.Level <= level).Select(x=>x.Ability).ToList();
        }

        /// <summary>
        /// CreateInstance yields a new Hero that is not an asset. Copying name keeps name-based
        /// values, such as the hashed hero card id in PlayerCardsChangeArgs, equal to the source's.
        /// </summary>
        public Hero Clone()
        {
            var ins = CreateInstance<Hero>();
            ins.name = name;
            ins.Icon = Icon;
            ins.Avatar = Avatar;
            // Stats are deep copied, but the ability list is shared by reference.
            ins.heroName = heroName;
            ins.Stats = Stats.Clone();
            ins.MaxsStats = MaxsStats.Clone();
            ins.MaxLevel = MaxLevel;
            ins.LevelBasedAbilities = LevelBasedAbilities;
            ins.Type = Type;
            ins.Rarity = Rarity;
            ins.Fraction = Fraction;
            ins.Description = Description;
            return ins;
        }
    }
}
