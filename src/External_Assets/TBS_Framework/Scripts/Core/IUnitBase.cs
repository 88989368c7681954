namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// Base of every unit contract; buffs (IBuff) are applied to it.
    /// </summary>
    public interface IUnitBase
    {
    }
}
