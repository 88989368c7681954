namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// Nothing is selected; a click on the unit whose turn it is selects it.
    /// </summary>
    public class CellGridStateWaitingForInput : CellGridState
    {
        public CellGridStateWaitingForInput(ICombatStateMachine combatStateMachine) : base(combatStateMachine)
        {
        }

        public override void OnStateEnter()
        {
            UnMarkCells();
        }

        public override void OnUnitClicked(IUnit unit)
        {
            if (unit != null && unit == CombatStateMachine.CurrentPlayingUnit && unit.PlayerNumber == CombatStateMachine.CurrentPlayerNumber)
            {
                CombatStateMachine.TransitionState(new CellGridStateUnitSelected(CombatStateMachine, unit));
            }
        }
    }
}
