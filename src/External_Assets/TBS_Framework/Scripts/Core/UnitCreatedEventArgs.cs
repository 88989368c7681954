using System;
using UnityEngine;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// A unit was added to the grid; carries its transform.
    /// </summary>
    public class UnitCreatedEventArgs : EventArgs
    {
        public Transform Unit { get; private set; }

        public UnitCreatedEventArgs(Transform unit)
        {
            Unit = unit;
        }
    }
}
