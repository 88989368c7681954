namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// A unit's visual state. MakeTransition decides whether the requested state replaces this one;
    /// the state that is entered applies its mark to the unit.
    /// </summary>
    public abstract class UnitState
    {
        protected IUnit _unit;

        protected UnitState(IUnit unit)
        {
            _unit = unit;
        }

        protected abstract void Apply();

        public virtual UnitState MakeTransition(UnitState state)
        {
            state.Apply();
            return state;
        }
    }
}
