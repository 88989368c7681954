/*
 * Editor asset describing one unit kind: its faction, tier, height, stats, skin and type, plus its
 * attack, defense and movement behaviour assets, exposed through the template interface.
 */
using System;
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;
using _Scripts.Game.Units;
using _Scripts.Units.UnitAttackTypes;

namespace _Scripts.Units
{
	[CreateAssetMenu(menuName = "Heroes/Units/Unit")]
    public class UnitTemplate : ScriptableObject, IUnitTemplate
    {
		public Fractions.Fraction Fraction;
		public int Tier;
		public float Height = 250;
		public UnitStats Stats;
		public UnitSkin Skin;
		public UnitType Type;
		public UnitAttackType Attack;
		public UnitDefenseTypes.UnitDefenseType Defense;
		public UnitMovementType Movement;

		/// <summary>
		/// Derived from the asset name, so two assets with the same name share an Id.
		/// </summary>
		public int Id => name.GetHashCode();
		public string Name => name;
		public UnitSkin UnitSkin => Skin;
		public UnitType UnitType => Type;
		public UnitStats UnitStats => Stats;
		public Fractions.Fraction UnitFraction => Fraction;
        public int UnitTier => Tier;
        public float UnitHeight => Height;
        /// <summary>
        /// Fixed at 1, so movement code treats these units as single-cell.
        /// </summary>
        public int UnitSize => 1;
	}
}
