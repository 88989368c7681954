/*
 * Exposes the grid's cell list and the MonoBehaviour at its root.
 */
using System.Collections.Generic;
using UnityEngine;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    public interface ICellHolder
    {
        List<Cell> Cells { get; }
        MonoBehaviour GridRoot { get; }
    }
}
