/*
 * Serializable pair linking a Level number to a UnitDefenseType asset.
 */
using System;

namespace _Scripts.Units.UnitDefenseTypes
{
	[Serializable]
	public class LevelBasedDefenseType
	{
		public int Level;
		public UnitDefenseType DefenseType;
	}
}
