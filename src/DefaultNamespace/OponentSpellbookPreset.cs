/*
 * A Unity asset holding a list of spells for an opponent and a chance from 0 to 100 that the
 * opponent casts one.
 */
using System.Collections.Generic;
using _Scripts.Spells;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.MetaCards;
using UnityEngine;

namespace DefaultNamespace
{
    [CreateAssetMenu(menuName = "Heroes/Oponents/Spellbook Preset", fileName = "OponentSpellbookPreset")]
    public class OponentSpellbookPreset : ScriptableObject
    {
        /// <summary>
        /// A percentage that the inspector slider keeps between 0 and 100.
        /// </summary>
        [Range(0,100)]
        public float CastSpellPropability;
        [BetterList]
        public List<HeroSpell> Spells;
    }
}
