/*
 * AI player that may cast a hero spell on its turn before the inherited simple AI plays its units.
 * With probability CastChance, it tries a cast only when no spell was cast this turn and some
 * spell costs at most the current mana. It then picks one such spell at random, chooses a target
 * if the spell needs one, and waits for the cast routine to end. Attack-buff and heal spells take
 * a random valid target; other spells take the unit with the highest score.
 */
using System.Collections;
using System.Linq;
using DefaultNamespace;
using External_Assets.TBS_Framework.Scripts.Core.GridStates;
using External_Assets.TBS_Framework.Scripts.Core.UnitStates;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;
using Log = Nordedor.Framework.Core.Logging.Log;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    public class HeroesSimpleCasterAi : HeroesSimpleAiPlayer
    {
        /// <summary>
        /// Random.value is in [0,1], so 0.2 tries a cast on about one turn in five.
        /// </summary>
        public float CastChance = 0.2f;

        public override void Play(ICombatStateMachine combatStateMachine)
        {
            combatStateMachine.TransitionState(new CellGridStateAiTurn(combatStateMachine));
            CombatStateMachine = combatStateMachine;
            
            PlayRoutine = CombatStateMachine.GridRoot.StartCoroutine(Play());
        }

        protected override IEnumerator Play()
        {
            var player = CombatStateMachine.GetPlayer(PlayerNumber);

            yield return new WaitForSeconds(0.2f);
            
            if (UnityEngine.Random.value < CastChance && !player.SpellCastThisTurn&&player.PlayerHero.Spells.Collection.Count>0&&player.PlayerHero.Spells.Collection.Any(x=>x.ManaCost<=player.PlayerHero.CurrentMana))
            {
                var seletSpell = player.PlayerHero.Spells.Collection
                    .Where(x => x.ManaCost <= player.PlayerHero.CurrentMana).ToList().SelectRandom();
                if (seletSpell.Spell.NeedTarget())
                {
                    var targets = seletSpell.Spell.GetAvaliableTargets(CombatStateMachine, PlayerNumber).Where(x => x.CanBeTragetted).Select(x => x.Target).ToList();
                    // With no targetable unit, the chosen spell is dropped and the turn continues
                    // as a plain AI turn.
                    if (targets.Any())
                    {
                        var target = IsValueSpell(seletSpell) ? targets.SelectRandom() : GetMostPowerfull(targets);
                        seletSpell.Spell.SetTarget(target, player.PlayerHero.Hero.Stats.Magic, true, seletSpell.Stats.Level);
                    }
                    else
                    {
                        yield return base.Play();
                        yield break;
                    }
                }

                // No callback is passed, so the end of the cast is known only when the yielded
                // coroutine finishes.
                yield return seletSpell.Spell.CastRoutine(CombatStateMachine,player, player.SpellOrigin, null, seletSpell.Stats.Level);
                yield return base.Play();
            }
            else
            {
                yield return base.Play();
            }
        }

        private static bool IsValueSpell(_Scripts.Cards.Spells.DynamicHeroSpell seletSpell)
        {
            return seletSpell.Spell.Type == _Scripts.Spells.SpellType.AttackBuff || seletSpell.Spell.Type == _Scripts.Spells.SpellType.Heal;
        }

        private static IUnit GetMostPowerfull(System.Collections.Generic.List<IUnit> units)
        {
            // Aggregate starts from the first unit and replaces it only on a strictly higher
            // score, so ties keep the earlier unit. It would throw on an empty list, which
            // targets.Any rules out.
            return units.Aggregate((max, u)=> max==null||OponentsChoserFactory.ComputeUnitScore(u.Template, 1)
                >OponentsChoserFactory.ComputeUnitScore(max.Template, 1) ? u: max);
        }
    }
}
