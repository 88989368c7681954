using System.Collections.Generic;
using System.Linq;
using _Scripts.Cards;
using _Scripts.Fractions;
using _Scripts.Units.UnitAttackTypes;
using _Scripts.Units.UnitDefenseTypes;
using UnityEngine;

namespace _Scripts.Units
{
    /// <summary>
    /// A unit that is played as a card. The card holds its id, name, rarity, icon, faction, type and
    /// the stats per card level; the attack and defence types can change with the level (the entry
    /// with the highest level not above the card's level applies), and abilities unlock by level.
    /// </summary>
    [CreateAssetMenu(menuName = "Heroes/Units/Unit Card")]
    public class UnitTemplateCard : ScriptableObject, IUnitTemplate
    {
        public UnitCard Card;
        public UnitSkin Skin;
        public int Tier = 1;
        public float Height = 250;
        /// <summary>
        /// Cells the unit covers in a row.
        /// </summary>
        public int Size = 1;
        /// <summary>
        /// Base strength used when scoring armies (opponent choice, AI spell targets).
        /// </summary>
        public float DangerValue = 1;
        public UnitMovementType Movement;
        public List<LevelBasedAttackType> Attacks = new List<LevelBasedAttackType>();
        public List<LevelBasedDefenseType> Defenses = new List<LevelBasedDefenseType>();
        public List<Ability> Abilities = new List<Ability>();

        public int Id => Card != null ? Card.Id : 0;
        public string Name => Card != null && !string.IsNullOrEmpty(Card.Name) ? Card.Name : name;
        public UnitSkin UnitSkin => Skin;
        public UnitType UnitType => Card != null ? Card.Type : null;
        public Fraction UnitFraction => Card != null ? Card.Fraction : null;
        public int UnitTier => Tier;
        public float UnitHeight => Height;
        public int UnitSize => Size;

        public UnitAttackType GetAttack(int level)
        {
            var entry = ForLevel(Attacks, x => x.Level, level);
            return entry != null ? entry.AttackType : null;
        }

        public UnitDefenseType GetDeffense(int level)
        {
            var entry = ForLevel(Defenses, x => x.Level, level);
            return entry != null ? entry.DefenseType : null;
        }

        /// <summary>
        /// Abilities unlocked at the level; hidden (Locked) ones only when showLocked is set.
        /// </summary>
        public List<Ability> GetAbilities(int level, bool showLocked = false)
        {
            return (Abilities ?? new List<Ability>()).Where(x => x.UnlockLevel <= level && (showLocked || !x.Locked)).ToList();
        }

        /// <summary>
        /// The entry with the highest level not above the given one, or the lowest entry when all
        /// are above it.
        /// </summary>
        private static T ForLevel<T>(List<T> entries, System.Func<T, int> levelOf, int level) where T : class
        {
            if (entries == null || entries.Count == 0)
            {
                return null;
            }
            var ordered = entries.Where(x => x != null).OrderBy(levelOf).ToList();
            return ordered.LastOrDefault(x => levelOf(x) <= level) ?? ordered.FirstOrDefault();
        }
    }
}
