namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// A unit of the playing side that is not selected.
    /// </summary>
    public class UnitStateMarkedAsFriendly : UnitState
    {
        public UnitStateMarkedAsFriendly(IUnit unit) : base(unit)
        {
        }

        protected override void Apply()
        {
            _unit?.MarkAsFriendly();
        }
    }
}
