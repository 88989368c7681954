/*
 * Serializable per-unit combat values built on GameCardsStats. Clone gives a separate copy of the
 * values declared here, so changes to the copy at runtime leave the source unchanged.
 */
using System;
using _Scripts.Game.Equipment;
using External_Assets.Hexagonal_Tile_System.Scripts.Core;
using External_Assets.TBS_Framework.Scripts.ScriptableObjects;
using Opencoding.CommandHandlerSystem;
using Nordedor.Framework.Currencies.Binding;
using Nordedor.Framework.MetaCards;
using Nordedor.Framework.ScriptableAssets;
using UnityEngine;

namespace _Scripts.Game.Units
{
    [Serializable]
    public class UnitStats : GameCardsStats
    {
        public float Health;
        public int Movement;
        
        public int ActionPoints = 1;
        public int DefensePoints = 1;
        public float Innitiative;
        public float Attack;
        public float Defense;
        public Vector2 Damage;
        public int AttackRange;
        /// <summary>
        /// MaxHealth just reads Health, so on any instance both report the same value, even after
        /// Health changes.
        /// </summary>
        public float MaxHealth => Health;

        public UnitStats Clone()
        {
            // Only the fields declared in this class are copied; anything inherited from
            // GameCardsStats keeps its default in the copy. Every copied field is a value type, so
            // the copy shares no state with the source.
            return new UnitStats
            {
                Health = this.Health,
                Movement = this.Movement,
                ActionPoints = this.ActionPoints,
                DefensePoints = this.DefensePoints,
                Innitiative = this.Innitiative,
                Attack = this.Attack,
                Defense = this.Defense,
                Damage = this.Damage,
                AttackRange = this.AttackRange
            };
        }
    }
}
