/*
 * Ability defense that gives full spell resistance (100) against its listed spells, or against
 * every spell when the list is empty. Other spells fall back to the base resistance. Its
 * description fills {0} with the listed spell names, joined by commas, or "All".
 */
using System.Linq;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;
using _Scripts.Spells;
using Random = UnityEngine.Random;

namespace _Scripts.Units.UnitDefenseTypes
{
	[CreateAssetMenu(menuName = "Heroes/Units/Defense/SpellImunityDefense")]
	public class SpellImunityDefense : AbilityTriggeringDefense
	{
		public HeroSpell[] ImuneSpells;
        public override bool IsAbility => true;

        public override string GetDescription()
        {
            return string.Format(base.GetDescription(),
                ImuneSpells.Any()
                    ? ImuneSpells.Select(s => s.Card.Name).Aggregate((x, y) => $"{x}, {y}")
                    : "All");
        }

        /// <summary>
        /// For example, with list {Fireball}, a Bolt spell gets the base value, while an empty list
        /// sends every spell to GetResistance.
        /// </summary>
        public override float SpellResistance(HeroSpell spell)
        {
            if (ImuneSpells.Any() && !ImuneSpells.Contains(spell))
                return base.SpellResistance(spell);
            return GetResistance();

        }

        public virtual float GetResistance()
        {
            return 100f;
        }
        
	}
}
