namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// The AI plays its unit; the grid shows no marks and clicks do nothing.
    /// </summary>
    public class CellGridStateAiTurn : CellGridState
    {
        public CellGridStateAiTurn(ICombatStateMachine combatStateMachine) : base(combatStateMachine)
        {
        }

        public override void OnStateEnter()
        {
            UnMarkCells();
        }
    }
}
