/*
 * Full battlefield unit contract. It merges nine interfaces for base data, movement, combat,
 * marking, UnitState tracking, events, details, actions and the mono instance. It is generic over
 * a template U and a stats type S derived from GameCardsStats, and adds stack, skin, fraction,
 * buffs, initiative, defense points and typed attack, movement and defense behaviours.
 */
using External_Assets.TBS_Framework.Scripts.Core;
using _Scripts.Fractions;
using _Scripts.Game.Services;
using _Scripts.Units.UnitDefenseTypes;
using System.Collections.Generic;
using UnityEngine;
using Nordedor.Framework.MetaCards;
using _Scripts.Units.UnitAttackTypes;

namespace _Scripts.Units
{
    public interface IHeroesUnit<U, S> : IUnitBase, IUnitMovement, IUnitCombat,IMarkableUnit, ICurrentState<UnitState>, IUnitEventHandler,IUnitDetails,IUnitActions,IMonoInstance where U : IUnitTemplate where S : GameCardsStats 
    {  
        S UnitStats { get; }
        /// <summary>
        /// The stack is typed by the same U as the template constraint.
        /// </summary>
        IUnitStack<U> UnitStack { get; }
        UnitSkin Skin { get;}
        Fraction Fraction { get; }
        List<IUnitBuff> Buffs { get; }
        float Initiative { get; }
        /// <summary>
        /// DefensePoints is the only settable property declared here.
        /// </summary>
        int DefensePoints { get; set; }
        bool AttackNeedsPositioning { get; }

        UnitAttackType Attack { get; }
        UnitMovementType Movement { get; }
        UnitDefenseType Defense { get; }

        /// <summary>
        /// Receives the ICombatStateMachine through a parameter named grid.
        /// </summary>
        void Initialise(ICombatStateMachine grid);
        void AddBuff(IUnitBuff buff);
        /// <summary>
        /// Receives the attack icon together with an AttackPrewiev for the targeted unit.
        /// </summary>
        void OnUnitWasTargetted(Sprite attackType, AttackPrewiev attacPrewiew);  
    }
}
