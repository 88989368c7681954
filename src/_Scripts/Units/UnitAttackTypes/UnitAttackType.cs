using System.Collections;
using System.Collections.Generic;
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;

namespace _Scripts.Units.UnitAttackTypes
{
	public abstract class UnitAttackType : ScriptableObject
	{
		public int Priority;
		[SerializeField]
		private string TargetMessage;
		[SerializeField]
		private string AttackMessage;
		[Multiline(10)]
		[SerializeField]
		private string Description;

		public Sprite Icon;
		/// <summary>
		/// Weight read when assessing how dangerous this attack makes a unit.
		/// </summary>
		public float DangerValue = 1;

		public string GetDescription(IUnit unit)
		{
			// An empty or whitespace description gives an empty string instead of formatting.
			if (string.IsNullOrWhiteSpace(Description))
				return "";

			// Description placeholders map in order: {0} min damage, {1} max damage, {2} defence,
			// {3} attack, {4} max health, {5} movement, {6} initiative, {7} attack range.
			return string.Format(Description,
				unit.UnitStats.Damage.x,
				unit.UnitStats.Damage.y,
				unit.UnitStats.Defense,
				unit.UnitStats.Attack,
				unit.UnitStats.MaxHealth,
				unit.UnitStats.Movement,
				unit.UnitStats.Innitiative,
				unit.UnitStats.AttackRange);
		}

		public abstract bool AttackNeedsPositioning { get; }

		/// <summary>
		/// Abilities default to false; attack types override it.
		/// </summary>
		public virtual bool IsAbility => false;

		/// <summary>
		/// Unity can attack anyone from given cell
		/// </summary>
		public abstract bool CanAttack(ICombatStateMachine battleGrid, IUnit myself);

		/// <summary>
		/// Unit is able to attack Other, This unit at this moment
		/// </summary>
		public abstract bool IsUnitReachableForAttack(ICombatStateMachine battleGrid, IUnit myself,
			IUnit other,
			Cell sourceCell,
			List<Cell> reachablePaths);

		/// <summary>
		/// Can only attack when we moved in given direction
		/// Does not check if as a part of that move we can strike at any time
		/// </summary>
		public virtual bool CanAttackToDirection(ICombatStateMachine battleGrid, IUnit myself, Vector2Int direction)
		{
			// By default every direction is allowed.
			return true;
		}

		/// <summary>
		/// Unit is able to attack Other, Given unit going to moving through given path
		/// </summary>
		public virtual bool CanAttack(ICombatStateMachine battleGrid, IUnit myself, List<Cell> path)
		{
			// By default no attack is possible while moving along a path.
			return false;
		}

		/// <summary>
		/// Unity can attack another unit from given position
		/// </summary>
		public abstract bool CanAttackTargetFrom(ICombatStateMachine battleGrid, IUnit myself, IUnit target,
			Cell fromCell);

		public abstract List<Cell> GetAttackPositions(ICombatStateMachine battleGrid, IUnit myself, IUnit other,
			List<Cell> reachablePaths);

		public abstract IEnumerator CounterAttack(ICombatStateMachine battleGrid, IUnit myself, IUnit target);

		public abstract AttackResult GetAttackResult(ICombatStateMachine battleGrid, IUnit myself, IUnit target,
			bool noCritical = false);

		public abstract AttackPrewiev GetAttackPrewiev(ICombatStateMachine battleGrid, IUnit myself, IUnit target);

		public abstract float GetDamageModifier(ICombatStateMachine battleGrid, IUnit myself, IUnit target);

		/// <summary>
		/// IEnumerator Attack for UNit
		/// Unit has to update DefensePoints etc
		/// </summary>
		public abstract IEnumerator Attack(ICombatStateMachine battleGrid, IUnit myself, IUnit target);

		public abstract void Target(ICombatStateMachine battleGrid, IUnit myself, IUnit target);

		public abstract IEnumerator AttackCourutine(ICombatStateMachine battleGrid, IUnit myself, IUnit target, AttackResult result);

		protected abstract bool IsInAttackRange(ICombatStateMachine battleGrid, IUnit myself, IUnit target,
			Cell fromCell);

		public abstract void OnUnitHitTarget(IUnit myself);
		
		/// <summary>
		/// Hook to be called when unit is marked as moved state (not 'did move' state)
		/// Allows some attacks to react durin to the movement state.
		/// </summary>
		public abstract void UnitMoved(ICombatStateMachine battleGrid, IUnit myself, List<Cell> path);
	}
}
