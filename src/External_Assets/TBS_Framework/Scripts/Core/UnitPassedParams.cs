/*
 * Event payload: the unit that passed and an index.
 */
namespace External_Assets.TBS_Framework.Scripts.Core
{
    public struct UnitPassedParams
    {
        public IUnit Unit;
        public int Index;
    }
}
