/*
 * Unit state that greys a unit out as passed. It accepts a transition only to the selected or
 * finished state; any other requested state is refused by returning the unit's current state.
 */
namespace External_Assets.TBS_Framework.Scripts.Core.UnitStates
{
    public class UnitStateMarkAsPassed : UnitState
    {
        public UnitStateMarkAsPassed(IUnit unit) : base(unit){ }

        protected override void Apply()
        {
            _unit?.MarkAsPassed();
        }

        public override UnitState MakeTransition(UnitState state)
        {
            if (state is UnitStateMarkedAsSelected ||state is UnitStateMarkedAsFinished)
            {
                return base.MakeTransition(state);
            }

            return _unit.State;
        }
    }
}
