using _Scripts.Cards.Spells;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// A phase of the battle grid (waiting, a unit selected, AI turn, spell aiming, turn change,
    /// game over). The grid forwards clicks to its current state; entering and leaving a state run
    /// OnStateEnter and OnStateExit.
    /// </summary>
    public abstract class CellGridState
    {
        protected ICombatStateMachine CombatStateMachine { get; private set; }

        protected CellGridState(ICombatStateMachine combatStateMachine)
        {
            CombatStateMachine = combatStateMachine;
        }

        public virtual void OnCellClicked(Cell cell)
        {
        }

        public virtual void OnUnitClicked(IUnit unit)
        {
        }

        /// <summary>
        /// A press on the battle HUD (buttons, panels).
        /// </summary>
        public virtual void OnHUDClicked()
        {
        }

        /// <summary>
        /// A spell was chosen in the hero's spell book; states that allow casting start aiming.
        /// </summary>
        public virtual void OnSpellClicked(DynamicHeroSpell spell, IHeroesPlayer player)
        {
        }

        public virtual void OnStateEnter()
        {
        }

        public virtual void OnStateExit()
        {
        }

        /// <summary>
        /// Clears every cell's mark.
        /// </summary>
        protected void UnMarkCells()
        {
            if (CombatStateMachine.Cells == null)
            {
                return;
            }
            foreach (Cell cell in CombatStateMachine.Cells)
            {
                if (cell != null)
                {
                    cell.UnMark();
                }
            }
        }
    }
}
