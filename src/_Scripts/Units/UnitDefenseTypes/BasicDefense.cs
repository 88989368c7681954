/*
 * Default reaction to being hit. Defend applies the attack result to the unit and raises the
 * attacked event. It then plays a short defend animation with a pooled hit effect and waits for
 * it, and reports destruction when no stack remains. It grants no spell resistance and does
 * nothing at turn start or end.
 */
using System.Collections;
using DG.Tweening;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core.ObjectPooling;
using UnityEngine;
using _Scripts.Heroes.HeroEffects;
using _Scripts.Spells;

namespace _Scripts.Units.UnitDefenseTypes
{
	[CreateAssetMenu(menuName = "Heroes/Units/Defense/BasicDefense")]
	public class BasicDefense : UnitDefenseType
	{
		public UnitEffectPrefab HitEffect;

		public override bool IsAbility => false;

		public override IEnumerator Defend(ICombatStateMachine battleGrid, AttackResult attackResult, IUnit myself, IUnit attacker)
		{
			if (attacker != null)
			{
				myself.MarkAsDefending(attacker.Instance);
			}

			// Dead stacks are removed before health drops. Damage is truncated to int, so 12.7
			// subtracts 12.
			myself.Die(attackResult.StackDead);
			myself.CurrentHealth -= (int) attackResult.Damage;
			myself.OnUnitWasAttacked(attacker, myself, attackResult);

			yield return DefenseCourutine(battleGrid, myself, attacker, attackResult);

			// This is checked only after the hit visuals finish, so the destroyed event follows
			// the animation.
			if (!IsAlive(myself))
			{
				myself.OnUnitDestroyed(attackResult);
			}

			// release courutine
			yield return null;
		}

		public override bool IsAlive(IUnit myself) => myself.UnitStackCount > 0;
		
		public override float SpellResistance(HeroSpell spell) => 0f;

		protected override IEnumerator DefenseCourutine(ICombatStateMachine battleGrid, IUnit myself, IUnit target, AttackResult result)
		{
			yield return GetHit(myself, target, CreateDamageEffect);
			yield return new WaitForSeconds(HitEffect.WaitTime);
		}

		private void CreateDamageEffect(IUnit myself)
		{
			PrefabPool<UnitEffectPrefab>.Instance.GetEffect(HitEffect, myself.UnitGraphicRoot);
		}

		/// <summary>
		/// Starts the tween and yields a single frame without waiting for it. The tween turns the
		/// defending pose on, spawns the hit effect, pauses 0.3 s, then turns the pose off.
		/// </summary>
		protected IEnumerator GetHit(IUnit myself, IUnit other, System.Action<IUnit> hitEffect)
		{
			DOTween.Sequence()
				.AppendCallback(() => myself.Animator.SetDefending(true, .3f))
				.AppendCallback(() => hitEffect(myself))
				.AppendInterval(.3f)
				.AppendCallback(() => myself.Animator.SetDefending(false, .3f))
				.Play();
			yield return null;
		}

		protected IEnumerator WaitForSequnce(Sequence sequnce)
		{
			while (sequnce.IsPlaying())
			{
				yield return 0;
			}
		}

		public override IEnumerator OnUnitStartToPlay(ICombatStateMachine battleGrid, IUnit myself)
		{
			yield return 0;
		}

		public override IEnumerator OnUnitFinished(ICombatStateMachine battleGrid, IUnit myself)
		{
			yield return 0;
		}
	}
}
