namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// The unit has played this turn; only the return to normal (turn end, game over) leaves it.
    /// </summary>
    public class UnitStateMarkedAsFinished : UnitState
    {
        public UnitStateMarkedAsFinished(IUnit unit) : base(unit)
        {
        }

        protected override void Apply()
        {
            _unit?.MarkAsFinished();
        }

        public override UnitState MakeTransition(UnitState state)
        {
            if (state is UnitStateNormal)
            {
                return base.MakeTransition(state);
            }
            return this;
        }
    }
}
