/*
 * Events a unit raises on click, selection, highlight, attack, death, movement, targeting and
 * finishing. The plain events use EventHandler with no payload, while the attack, death, movement
 * and target-preview events carry typed argument objects.
 */
using System;
using _Scripts.Units;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    public interface IUnitEventHandler
    {
        event EventHandler UnitClicked;
        event EventHandler UnitSelected;
        event EventHandler UnitDeselected;
        event EventHandler UnitHighlighted;
        event EventHandler UnitDehighlighted;
        event EventHandler<AttackEventArgs> UnitAttacked;
        event EventHandler<UnitDiedEventArgs> UnitDestroyed;
        event EventHandler<MovementEventArgs> UnitMoved;
        event EventHandler<TargetPreviewArgs> UnitTargetted;
        event EventHandler UnitUnTargetted;
        event EventHandler UnitFinished;
    }
}
