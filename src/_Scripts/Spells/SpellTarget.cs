/*
 * Pairs a candidate unit with its resistance to a spell and whether that resistance still allows
 * targeting.
 */
using System;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.ScriptableAssets;
using UnityEngine;

namespace _Scripts.Spells
{
    [Serializable] public class SpellTarget {
        public IUnit Target;
        /// <summary>
        /// HeroSpell sets this true only when Resistance is below 100.
        /// </summary>
        public bool CanBeTragetted;
        public float Resistance;
    }
}
