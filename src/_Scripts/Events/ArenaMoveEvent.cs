using Nordedor.Framework.GameEvents;
using UnityEngine;


namespace _Scripts.Events
{
    /// <summary>
    /// Raised when the player moves between arenas.
    /// </summary>
    public struct ArenaMoveEvent
    {
        /// <summary>
        /// Arena the player was in before the move.
        /// </summary>
        public int Current;
        //The targeet, the player went up /down
        public int MovedTo;
        public bool IsNewArena;
        //The maximal arena the player reached. If this value is higher from the move value, he went down
        public int MaxReached;
    }
}
