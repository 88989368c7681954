/*
 * Serializable pairing of a spell with a resistance value, defaulting to 100.
 */
using System;
using Nordedor.Framework.ScriptableAssets;
using UnityEngine;


namespace _Scripts.Spells
{
    [Serializable] public class SpellResistance
    {
        public HeroSpell Spell;
        public int Resistance = 100;
    }
}
