namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// No mark: the unit shows its player's colours.
    /// </summary>
    public class UnitStateNormal : UnitState
    {
        public UnitStateNormal(IUnit unit) : base(unit)
        {
        }

        protected override void Apply()
        {
            _unit?.UnMark();
        }
    }
}
