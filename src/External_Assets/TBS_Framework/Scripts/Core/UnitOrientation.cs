using UnityEngine;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary> Defines the orientation of a unit. </summary>
    public enum UnitOrientation
    {
        /// <summary>
        /// The values are +1 and -1, so the orientation can be multiplied in directly as a
        /// horizontal sign.
        /// </summary>
        Left = 1,
        Right = -1,
        FromLeftToRight = Left,
        FromRightToLeft = Right
    };
}
