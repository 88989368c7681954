/*
 * Grid state that is active while the player has a hero spell picked. On entry it lists and
 * highlights valid targets, or casts at once when the spell needs no target. Clicking a targetable
 * unit sets the target and casts. A cell click or a HUD click returns to the current unit's
 * selected state. Casting blocks clicks until the cast routine calls SpellFinished, and wasExited
 * makes that callback do nothing after the state has been left.
 */
using System.Collections.Generic;
using System.Linq;
using _Scripts.Units;
using _Scripts.Cards.Spells;
using _Scripts.Spells;
using Log = Nordedor.Framework.Core.Logging.Log;

namespace External_Assets.TBS_Framework.Scripts.Core.GridStates
{
    public class CellGridSpellSelected : CellGridState
    {
        private DynamicHeroSpell selectedSpell;
        private IHeroesPlayer playingHero;
        private List<SpellTarget> SpellTargets;
        private IUnit target;
        /// <summary>
        /// Set on exit so that a late SpellFinished callback is ignored.
        /// </summary>
        private bool wasExited;
        /// <summary>
        /// True while the cast coroutine runs; clicks on cells and units are ignored meanwhile.
        /// </summary>
        private bool Casting;

        public CellGridSpellSelected(ICombatStateMachine combatStateMachine, DynamicHeroSpell spell, IHeroesPlayer player):
            base(combatStateMachine)
        {
            selectedSpell = spell;
            playingHero = player;
        }

        public override void OnCellClicked(Cell cell)
        {
            base.OnCellClicked(cell);
            if (Casting)
            {
                return;
            }
            // Clearing the target before leaving cancels the pending spell.
            selectedSpell.Spell.ClearTarget();
            CombatStateMachine.TransitionState(new CellGridStateUnitSelected(CombatStateMachine, CombatStateMachine.CurrentPlayingUnit));
        }

        public override void OnUnitClicked(IUnit unit)
        {
            base.OnUnitClicked(unit);
            if (Casting)
            {
                return;
            }
            // Only a unit listed as a target and flagged as targetable is accepted; any other
            // click leaves the state unchanged.
            if (SpellTargets.Any(x=>x.Target==unit&&x.CanBeTragetted))
            {
                target = unit;
                selectedSpell.Spell.SetTarget(unit, playingHero.PlayerHero.Hero.Stats.Magic, false ,selectedSpell.Stats.Level);
                CastSpell();
            }
        }
        
        public override void OnStateEnter()
        {
            base.OnStateEnter();
            if (selectedSpell.Spell.NeedTarget())
            {
                SpellTargets=selectedSpell.Spell.GetAvaliableTargets(CombatStateMachine, playingHero.PlayerNumber) ;
                selectedSpell.Spell.MarkAvaliableTargets(CombatStateMachine, playingHero.PlayerNumber, playingHero.PlayerHero.Hero.Stats.Magic
                    , selectedSpell.Stats.Level);
            }
            else
            {
                CastSpell();
            }
        }

        public override void OnStateExit()
        {
            base.OnStateExit();
            target?.OnUnitUntargetted();
            target = null;
            // Null-conditional because SpellTargets is filled only for spells that need a target.
            SpellTargets?.ForEach(x=>x.Target.UnMark());
            SpellTargets?.Clear();
            selectedSpell.Spell.UnMarkAvaliableTargets(CombatStateMachine, playingHero.PlayerNumber);
            wasExited = true;
            Casting = false;
        }

        private void CastSpell()
        {
            Casting = true;
            // The coroutine runs on GridRoot rather than on this state, so it keeps running after
            // a transition. SpellFinished is passed as its completion callback.
            CombatStateMachine.GridRoot.StartCoroutine(selectedSpell.Spell.CastRoutine(CombatStateMachine, playingHero,
                playingHero.SpellOrigin, SpellFinished, selectedSpell.Stats.Level));
            selectedSpell.Spell.UnMarkAvaliableTargets(CombatStateMachine, playingHero.PlayerNumber);
        }

        public override void OnHUDClicked()
        {
            // Unlike cell clicks, a HUD click leaves even during a cast. OnStateExit then sets
            // wasExited, so SpellFinished does nothing.
            CombatStateMachine.TransitionState(new CellGridStateUnitSelected(CombatStateMachine, CombatStateMachine.CurrentPlayingUnit));
        }

        private void SpellFinished()
        {
            if (wasExited)
            {
                return;
            }
            Casting = false;
            CombatStateMachine.TransitionState(new CellGridStateUnitSelected(CombatStateMachine, CombatStateMachine.CurrentPlayingUnit));
        }
    }

}
