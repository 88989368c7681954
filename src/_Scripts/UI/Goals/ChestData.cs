/*
 * Serializable struct holding a single integer Value.
 */
using System;

namespace _Scripts.UI.Goals
{
    [Serializable]
    public struct ChestData
    {
        public int Value;
    }
}
