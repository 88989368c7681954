/*
 * Per-spell cost table stored as a ScriptableObject; Get returns the Cost of the first entry whose
 * Spell matches.
 */
using System;
using Nordedor.Framework.ScriptableAssets;
using System.Linq;
using UnityEngine;


namespace _Scripts.Spells
{
    [Serializable] public class SpellCost
    {
        public HeroSpell Spell;
        public float Cost;
    }

    [Serializable] public class SpellCostCollection : SerializableCollection<SpellCost> { }

    [CreateAssetMenu(menuName = "Heroes/Spell/Costs")]
    public class SpellCosts : ScriptableObject
    {
        public SpellCostCollection Costs;

        public float Get(HeroSpell unit)
        {
            // A spell with no entry makes FirstOrDefault return null, and reading Cost then throws
            // a NullReferenceException.
            return Costs.Collection.FirstOrDefault(x => x.Spell == unit).Cost;
        }
    }
} 
