/*
 * Buff on a unit base that is applied, undone, and copied through Clone.
 */
using External_Assets.TBS_Framework.Scripts.Core;

public interface IBuff
{
    int Duration { get; set; }

    void Apply(IUnitBase unit);

    void Undo(IUnitBase unit);

    IBuff Clone();
}
