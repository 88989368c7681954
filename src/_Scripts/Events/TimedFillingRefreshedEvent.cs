/*
 * Event asset whose payload lists TimerFillingType values, so one event can name several timers at
 * once.
 */
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.GameEvents.ScriptableObjects;
using UnityEngine;

namespace _Scripts.Events
{
    [CreateAssetMenu(menuName = "Game Events/TimedFillingRefreshedEvent Event", fileName = "TimedFillingRefreshedEvent")]
    public class TimedFillingRefreshedEvent : GameEvent<TimedFillingRefreshedEvent, RefreshFillArgs> {}

    public class RefreshFillArgs
    {
        public List<TimerFillingType> Types;

        /// <summary>
        /// Copies the params array into a new list; a call with no arguments yields an empty list
        /// rather than null.
        /// </summary>
        public static RefreshFillArgs Construct(params TimerFillingType[] type)
        {
            return new RefreshFillArgs()
            {
                Types = type.ToList()
            };
        }
    }
}
