/*
 * Callbacks a unit receives for turn start and end, selection, finishing, passing and untargeting.
 */
namespace External_Assets.TBS_Framework.Scripts.Core
{
    public interface IUnitActions
    {
        void OnTurnStart();
        void OnTurnEnd();
        void OnUnitTurnToPlay();
        void OnUnitSelected();
        void OnUnitDeselected();
        void OnUnitFinished();
        void OnUnitPassed();
        void OnUnitUntargetted();
    }
}
