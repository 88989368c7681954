/*
 * Ability defense that, at most once per turn, rolls a chance when its unit starts to play. On
 * success it picks a random valid target other than the unit, shows the ability effect and waits
 * for it, then runs the spell's cast. OnUnitFinished clears the flag so the next turn rolls again.
 */
using System.Collections;
using System.Linq;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;
using _Scripts.Spells;

namespace _Scripts.Units.UnitDefenseTypes
{
	[CreateAssetMenu(menuName = "Heroes/Units/Defense/TirggerSpellEffectDefense")]
	public class TirggerFriendlySpellEffectDefense : AbilityTriggeringDefense
	{
		public HeroSpell Spell;
		public int Chance;
        [SerializeField] private bool powerOveride;
        [ConditionalHide(nameof(powerOveride))]
		public int Power;
		/// <summary>
		/// Set on the first start-of-turn call and cleared in OnUnitFinished, so no second roll
		/// happens in between.
		/// </summary>
		private bool triggered;

        public override bool IsAbility => true;

        protected virtual IUnit GetTarget(ICombatStateMachine battleGrid, IUnit myself)
        {
            var targets = Spell.GetAvaliableTargets(battleGrid,myself.PlayerNumber).Where(x => x.CanBeTragetted).Select(x => x.Target).ToList();
            targets.Remove(myself);
            return targets.SelectRandom();
        }
        
		public override IEnumerator OnUnitStartToPlay(ICombatStateMachine battleGrid, IUnit myself)
		{
			if (triggered)
			{
				yield break;
			}

			triggered = true;
			var random = Random.value;
			// Chance is a percentage: 25 becomes 0.25, so a roll of 0.2 triggers and a roll of 0.3
			// does not.
			if (random <= Chance / 100f)
			{
				if (Spell.NeedTarget())
				{
				    var bestTarget = GetTarget(battleGrid, myself);
				    if (bestTarget != null)
                        Spell.SetTarget(bestTarget, Power, true, 1);
				    else
                    {
                        // With no target it only waits a frame; the effect and the cast below
                        // still run.
                        yield return 0;
                    }
				}

				yield return new WaitForSeconds(TriggeredAbility(myself));

                // Cast power is Power when powerOveride is set, otherwise the unit's stack count.
                yield return Spell.CastRoutine(battleGrid, myself.Instance.transform, powerOveride? Power : myself.UnitStackCount, 1);
			}
		}

		public override IEnumerator OnUnitFinished(ICombatStateMachine battleGrid, IUnit myself)
		{
			triggered = false;
			yield return base.OnUnitFinished(battleGrid, myself);
		}
	}
}
