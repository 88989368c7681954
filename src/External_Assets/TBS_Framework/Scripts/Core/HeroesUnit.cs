/*
 * Battle unit backed by a UnitStack. Most properties read straight from the stack's UnitTemplate,
 * while UnitStats come from a clone of the template's stats. SetUnit has to run before any
 * template-backed member is used, because UnitTemplate is reached through UnitStack.
 */
using _Scripts.Cards.CardData;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Logging;
using _Scripts.Fractions;
using _Scripts.Game;
using _Scripts.Players;
using _Scripts.Spells;
using _Scripts.Units;
using UnityEngine;
using UnityEngine.UI;
using _Scripts.Units.Animation;
using _Scripts.Units.UnitAttackTypes;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    public class HeroesUnit : HeroesUnitBase<UnitTemplate>
    {
        public override UnitSkin Skin => UnitTemplate.Skin;

        public override Sprite Icon => Skin.UnitSprite;


        public override UnitType UnitType => UnitTemplate.Type;

        public override IUnitTemplate Template => UnitTemplate;
        public override Fraction Fraction => UnitTemplate.Fraction;

        /// <summary>
        /// Level is fixed at 1, and the setter discards any assignment.
        /// </summary>
        public override int UnitLevel { get=>1; protected set { } }

        /// <summary>
        /// The setter writes through to the stack's UnitTemplate rather than to a field on this
        /// unit; Defense below does the same.
        /// </summary>
        public override UnitAttackType Attack { get => UnitTemplate.Attack; protected set=>UnitTemplate.Attack = value; }

        public override UnitMovementType Movement => UnitTemplate.Movement;

        public override _Scripts.Units.UnitDefenseTypes.UnitDefenseType Defense { get => UnitTemplate.Defense; protected set=> UnitTemplate.Defense = value; }

        public override string Name => UnitTemplate.name;

        private UnitTemplate UnitTemplate => UnitStack.UnitTemplate;

        public void SetUnit(UnitStack unitStack)
        {
            UnitStack = unitStack;
            // Stats are cloned from the template, so the unit's stats start from template values
            // for each stack assigned.
            UnitStats = UnitTemplate.Stats.Clone();
        }
        
        protected override void InitFromTemplate(ICombatStateMachine grid)
        {
            // Health starts at the stats' Health, cast to int.
            CurrentHealth = (int) UnitStats.Health;
            UnitImage.sprite = unitTemplate.Skin.UnitSprite;
            UnitTypeImage.sprite = unitTemplate.UnitType.Icon;
        }

        public override void SetUnit(IUnitStack<UnitTemplate> unitStack)
        {
            // The cast throws if the stack is not a UnitStack.
            SetUnit((UnitStack) unitStack);
        }

        public override void MarkAsFinished()
        {
            base.MarkAsFinished();
            Log.Debug($"{UnitTemplate.name} player {PlayerNumber} finshed");
        }
    }
}
