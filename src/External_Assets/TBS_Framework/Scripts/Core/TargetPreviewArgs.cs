using System;
using _Scripts.Units;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// A unit was targeted; Preview holds the expected result of the attack or spell.
    /// </summary>
    public class TargetPreviewArgs : EventArgs
    {
        public IUnit Target { get; set; }
        public AttackPrewiev Preview { get; set; }
    }
}
