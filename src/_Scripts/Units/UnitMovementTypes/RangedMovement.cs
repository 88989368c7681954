/*
 * Ranged units lose all action points whenever they are given a non-empty path; otherwise they
 * move exactly like basic ground units.
 */
using System.Collections.Generic;
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;

namespace _Scripts.Units.UnitMovementTypes
{
	[CreateAssetMenu(menuName = "Heroes/Units/RangedMovement")]
	public class RangedMovement : BasicMovement
	{
		public override void Move(ICombatStateMachine battleGrid, IUnit myself, Cell destinationCell,
			List<Cell> path)
		{
			if (path.Count > 0)
			{
				myself.ActionPoints = 0;
			}

			base.Move(battleGrid, myself, destinationCell, path);
		}
	}
}
