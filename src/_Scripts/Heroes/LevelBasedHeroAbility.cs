/*
 * Pairs an ability with the minimum hero level at which Hero.GetAbilities returns it.
 */
using System;
using _Scripts.Fractions;
using Nordedor.Framework.Core.EditorAtributes;
using UnityEngine;

namespace _Scripts.Heroes
{
    [Serializable]
    public class LevelBasedHeroAbility
    {
        public int Level;
        public HeroUnitAbility Ability;
    }
}
