/*
 * Serializable ability data with two separate equality rules: the static NameComparer matches
 * abilities by Id, while the overridden Equals matches them by Name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace _Scripts.Cards
{
   [Serializable]
    public class Ability
    {
        public Sprite Icon;
        public string Description;
        public string Name;
        public string Id;
        public AbilityType Type;
        public int UnlockLevel;
        public bool Locked;

        /// <summary>
        /// Comparer logic: two nulls or the same reference are equal, a single null is unequal, and
        /// objects of different runtime types are unequal even when their Ids match.
        /// </summary>
        private sealed class NameEqualityComparer : IEqualityComparer<Ability>
        {
            public bool Equals(Ability x, Ability y)
            {
                if (ReferenceEquals(x, y))
                {
                    return true;
                }
                if (x == null)
                {
                    return false;
                }

                if (y == null)
                {
                    return false;
                }
                if (x.GetType() != y.GetType())
                {
                    return false;
                }
                return string.Equals(x.Id, y.Id);
            }
            public int GetHashCode(Ability obj)
            {
                // A null Id hashes to 0, which agrees with string.Equals treating two null Ids as
                // equal.
                return obj.Id == null ? 0 : obj.Id.GetHashCode();
            }
        }

        public static IEqualityComparer<Ability> NameComparer { get; } = new NameEqualityComparer();

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Any obj that is not an Ability, including null, casts to null here, so Equals
            // returns false.
            var other = obj as Ability;
            return other != null && Name == other.Name;
        }
    }
}
