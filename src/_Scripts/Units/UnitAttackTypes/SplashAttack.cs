/*
 * Attack that, on a non-counter hit, also damages every other enemy within Range of the attacker.
 * Each secondary target gets a spawned effect and its own attack result marked so it cannot
 * retaliate, and its Defend starts without being awaited. The main target is also barred from
 * retaliating, then the base attack runs.
 */
using System.Collections;
using System.Linq;
using _Scripts.Heroes.HeroEffects;
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;

namespace _Scripts.Units.UnitAttackTypes
{
    [CreateAssetMenu(menuName = "Heroes/Units/Attacks/SplashAttack")]
    public class SplashAttack : BasicAttack
    {
        public int Range;
        
        public override IEnumerator AttackCourutine(ICombatStateMachine battleGrid, IUnit myself, IUnit target, AttackResult result)
        {
            if (!result.IsCounter)
            {
                // Distance is measured from the attacker's front cell, not the target's. Range 1
                // reaches only enemies next to the attacker.
                var secondTargets = battleGrid.Units.Where(x => x.PlayerNumber != myself.PlayerNumber).Where(x => x != target 
                                && x.FrontCell.GetDistance(myself.FrontCell) <= Range).ToList();
                foreach (var secondaryTarget in secondTargets)
                {
                    var prefab = Instantiate(AttackEffectService.GetPrefab(myself.Template), secondaryTarget.Instance.transform);
                    if (secondaryTarget.PlayerNumber == 0)
                    {
                        // Effects on player 0's units are mirrored horizontally by flipping the x
                        // scale.
                        prefab.transform.localScale = new Vector3(-1, 1, 1);
                    }
                    var splashAttackResult = GetAttackResult(battleGrid, myself, secondaryTarget, true);
                    splashAttackResult.CanotRetaliate = true;
                    // Each splash Defend runs as its own coroutine on the attacker's instance, so
                    // the splash hits play alongside the main attack instead of one after another.
                    myself.Instance.StartCoroutine(secondaryTarget.Defend(myself,
                        splashAttackResult));
                }
                // The main target cannot retaliate against a splash attack either.
                result.CanotRetaliate = true;
                yield return base.AttackCourutine(battleGrid, myself, target, result);
            }
            else
            {
                yield return base.AttackCourutine(battleGrid, myself, target, result);
            }
        }
    }
}
