namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// Between two turns; the grid shows no marks and clicks do nothing.
    /// </summary>
    public class CellGridStateTurnChanging : CellGridState
    {
        public CellGridStateTurnChanging(ICombatStateMachine combatStateMachine) : base(combatStateMachine)
        {
        }

        public override void OnStateEnter()
        {
            UnMarkCells();
        }
    }
}
