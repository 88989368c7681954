namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// Marks a unit that shows the effect visuals of EffectsUnit (animator, graphic root, colours).
    /// </summary>
    public interface IUnitEffects
    {
    }
}
