/*
 * Base asset for hero abilities that act on units. Subclasses implement Apply, and ShouldAplly
 * decides whether a target qualifies by combining the unit conditions. ConditionType And requires
 * every condition; any other value requires at least one.
 */
using System.Collections.Generic;
using System.Linq;
using _Scripts.Heroes.HeroEffects;
using _Scripts.Players;
using _Scripts.Units.UnitAttackTypes.Conditions;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core.ClassTypeReference;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Localization;
using Nordedor.Framework.MetaRewards;
using UnityEngine;


namespace _Scripts.Heroes
{
     public abstract class HeroUnitAbility: ScriptableObject
    {
        public ConditionType ConditionType;
        [BetterList]
        public List<UnitCondition> Conditions;
        [SerializeField] private TextReference description;
        [SerializeField] private TextReference abilityName;
        public Sprite Icon;

        public string Name => abilityName.Value;
        public string Description => description.Value;
        
        public abstract void Apply(IUnit target, IPlayerHero hero);
        /// <summary>
        /// With conditions A true and B false, And gives false and the other mode gives true. An
        /// empty list gives true under And and false otherwise.
        /// </summary>
        public bool ShouldAplly(IUnit target, IPlayerHero hero)
        {
            if (ConditionType == ConditionType.And)
            {
                return Conditions.All(x => x.IsConditionMet(target));
            }
            return Conditions.Any(x => x.IsConditionMet(target));
        }
    }
    
    
}
