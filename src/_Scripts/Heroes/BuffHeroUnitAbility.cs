/*
 * Hero ability that builds a buff of the configured type and attaches it to the target unit,
 * passing the configured Value into the buff's Setup.
 */
using System;
using _Scripts.Players;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core.ClassTypeReference;
using UnityEngine;

namespace _Scripts.Heroes
{
    [CreateAssetMenu(menuName = "Heroes/Heroes/Abilities/BuffHeroUnitAbility", fileName = "BuffHeroUnitAbility")]
    public class BuffHeroUnitAbility: HeroUnitAbility
    {
        /// <summary>
        /// Limits editor choices to IUnitBuff implementations, which the cast in Apply relies on.
        /// Activator also needs the chosen type to have a public parameterless constructor.
        /// </summary>
        [ClassExtends(typeof(IUnitBuff))]
        public ClassTypeReference BuffTypeReference;
        public int Value;
        
        public override void Apply(IUnit target, IPlayerHero hero)
        {
            var buff =(IUnitBuff)Activator.CreateInstance(BuffTypeReference.Type);
            buff.Setup(-1, Value);
            target.AddBuff( buff);
        }
    }
    
}
