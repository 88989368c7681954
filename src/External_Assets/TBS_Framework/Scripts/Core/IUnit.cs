/*
 * Full unit contract merging ten interfaces for base data, movement, combat, marking, UnitState
 * tracking, events, details, actions, Unity instance access and effects. On top of these it adds
 * stats, stack size, level, buffs, attack, movement and defense types, and visuals. Initialise
 * receives the combat grid, AddBuff feeds Buffs, Die and AddStack take stack counts, and Heal
 * takes an amount.
 */
using System.Collections.Generic;
using _Scripts.Fractions;
using _Scripts.Game.Units;
using _Scripts.Spells;
using _Scripts.Units;
using _Scripts.Units.UnitDefenseTypes;
using UnityEngine;
using _Scripts.Units.UnitAttackTypes;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    public interface IUnit : IUnitBase, IUnitMovement, IUnitCombat, IMarkableUnit, ICurrentState<UnitState>, IUnitEventHandler, IUnitDetails, IUnitActions, IMonoInstance,IUnitEffects
    {
        UnitStats UnitStats { get; }
        int UnitStackCount { get;}
        int UnitLevel { get;}
        UnitType UnitType { get; }
        IUnitTemplate Template { get; }
        UnitSkin Skin { get; }
        Sprite Icon { get; }
        Fraction Fraction { get; }
        List<IUnitBuff> Buffs { get; }
        float Initiative { get; }
        int DefensePoints { get; set; }
        UnitAttackType Attack { get; }
        UnitMovementType Movement { get; }
        UnitDefenseType Defense { get; }
        IUnitAnimator Animator { get; }
        Transform UnitGraphicRoot { get; }
        
        
        void Initialise(ICombatStateMachine grid);
        void SetUnitOrientation(UnitOrientation orientation);
        void AddBuff(IUnitBuff buff);
        /// <summary>
        /// There are two overloads: one for a hero spell with its damage preview, and one for an
        /// attacking unit.
        /// </summary>
        void OnUnitWasTargetted(HeroSpell attackType,AttackPrewiev spellDamage);
        void OnUnitWasTargetted(IUnit attacker);
        float SpellResistance(HeroSpell spell);
        void Die(int stackCount);
        UnitCombat GetCasualties();
        /// <summary>
        /// A unit may span several cells, so the footprint for a chosen cell comes back as a list.
        /// </summary>
        List<Cell> GetCellsToOccupy(List<Cell> grid, Cell value);
        void UpdateStack();
        void AddStack(int count);
        void Heal(int amount);
        void UpdateHealthBar();
        void Clear();
        void ColorizeUnit(Color color);
        void UnColorize();
    }
}
