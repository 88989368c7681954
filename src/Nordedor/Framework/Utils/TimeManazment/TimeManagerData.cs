using System;
using System.Collections.Generic;
using Nordedor.Framework.Core.Serialization;

namespace Nordedor.Framework.Utils.TimeManazment
{
    /// <summary>
    /// Serialized save state for all timers.
    /// </summary>
    [Serializable]
    public class TimeManagerVO
    {
        /// <summary>
        /// A timer id is a key in exactly one of the expired and running maps. The first-time map
        /// holds a subset of the expired entries, keyed by the same ids.
        /// </summary>
        public Dictionary<string, TimerInfoVO> _ExpiredTimer = new Dictionary<string, TimerInfoVO>();
        public Dictionary<string, TimerInfoVO> _RunningTimer = new Dictionary<string, TimerInfoVO>();
        public Dictionary<string, TimerInfoVO> _FirstTimeExpiredRequestTimer = new Dictionary<string, TimerInfoVO>();
    }
    
    /// <summary>
    /// Snapshot of one timer. _Duration keeps the original length even after
    /// IncreaseTimerIfRunning.
    /// </summary>
    [Serializable]
    public class TimerInfoVO
    {
        /// <summary>
        /// Timer ID;
        /// </summary>
        public string _Id;
        
        /// <summary>
        /// Timer expirate date 
        /// </summary>
        public SerializableDateTime  _ExpirateDateTime;
        
        /// <summary>
        /// Timer expirate date in string format.
        /// </summary>
        public string _ExpirateDateTimeString;

        /// <summary>
        /// Seconds remaining until timer expires.
        /// </summary>
        public float _SecondsRemaining;
        
        /// <summary>
        /// Time duration in seconds
        /// </summary>
        public float _Duration;
        
        /// <summary>
        /// Indicates if timer is already expired.
        /// </summary>
        public bool _IsExpired;

    }
}
