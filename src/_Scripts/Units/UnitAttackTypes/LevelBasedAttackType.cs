/*
 * Serializable pair binding an attack type asset to a Level value.
 */
using System;

namespace _Scripts.Units.UnitAttackTypes
{
    [Serializable]
	public class LevelBasedAttackType
	{
		public int Level;
		public UnitAttackType AttackType;
	}
}
