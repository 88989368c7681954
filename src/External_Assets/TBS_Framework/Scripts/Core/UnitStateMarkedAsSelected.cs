namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// The unit whose turn it is, selected by its player.
    /// </summary>
    public class UnitStateMarkedAsSelected : UnitState
    {
        public UnitStateMarkedAsSelected(IUnit unit) : base(unit)
        {
        }

        protected override void Apply()
        {
            _unit?.MarkAsSelected();
        }
    }
}
