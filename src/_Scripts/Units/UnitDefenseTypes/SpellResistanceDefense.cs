/*
 * Spell immunity variant whose resistance for covered spells is the configured Resistance instead
 * of 100. Its description formats {0} as that value and {1} as the spell names or "All".
 */
using System.Linq;
using UnityEngine;

namespace _Scripts.Units.UnitDefenseTypes
{
	[CreateAssetMenu(menuName = "Heroes/Units/Defense/SpellImunityDefense")]
    public class SpellResistanceDefense :SpellImunityDefense
    {
        public float Resistance;

        public override string GetDescription()
        {
            return string.Format(Description.Value, Resistance, ImuneSpells.Any()
                ? ImuneSpells.Select(s => s.Card.Name).Aggregate((x, y) => $"{x}, {y}")
                : "All");
        }

        public override float GetResistance()
        {
            return Resistance;
        }
    }
}
