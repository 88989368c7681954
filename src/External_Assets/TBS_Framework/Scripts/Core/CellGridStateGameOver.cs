namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// The battle is over; the grid shows no marks and clicks do nothing.
    /// </summary>
    public class CellGridStateGameOver : CellGridState
    {
        public CellGridStateGameOver(ICombatStateMachine combatStateMachine) : base(combatStateMachine)
        {
        }

        public override void OnStateEnter()
        {
            UnMarkCells();
        }
    }
}
