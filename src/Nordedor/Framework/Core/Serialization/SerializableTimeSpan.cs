/*
 * Stores a TimeSpan as its tick count, so it can go through Unity serialization and JsonUtility
 * and be used in plain data classes. Properties and methods rebuild the TimeSpan on each call and
 * delegate to it. Operators combine it with plain TimeSpan values and return plain TimeSpan or
 * bool results.
 */
using System;
using UnityEngine;

namespace Nordedor.Framework.Core.Serialization
{
    /// <summary>
    /// Class for serialize DateTimeSpan and using it outside Unity Object
    /// </summary>
    [Serializable]
    public struct SerializableTimeSpan
    {
        /// <summary>
        /// Ticks may be negative; a default instance holds 0, which reads as TimeSpan.Zero.
        /// </summary>
        [SerializeField]
        private long _ticks;

        public SerializableTimeSpan(TimeSpan timeSpan)
        {
            _ticks = timeSpan.Ticks;
        }

        public TimeSpan TimeSpan
        {
            get { return new TimeSpan(_ticks); }
            set { _ticks = value.Ticks; }
        }

        // Properties
        public int Days
        {
            // Days, Hours, Minutes, Seconds and Milliseconds are components, not totals: 90
            // minutes gives Hours 1 and Minutes 30, while TotalHours is 1.5.
            get { return TimeSpan.Days; }
        }

        public int Hours
        {
            get { return TimeSpan.Hours; }
        }

        public int Milliseconds
        {
            get { return TimeSpan.Milliseconds; }
        }

        public int Minutes
        {
            get { return TimeSpan.Minutes; }
        }

        public int Seconds
        {
            get { return TimeSpan.Seconds; }
        }

        public double TotalDays
        {
            // The Total properties are fractional doubles measured over the whole span.
            get { return TimeSpan.TotalDays; }
        }

        public double TotalHours
        {
            get { return TimeSpan.TotalHours; }
        }

        public double TotalMilliseconds
        {
            get { return TimeSpan.TotalMilliseconds; }
        }

        public double TotalMinutes
        {
            get { return TimeSpan.TotalMinutes; }
        }

        public double TotalSeconds
        {
            get { return TimeSpan.TotalSeconds; }
        }

        // Operators
        public static TimeSpan operator -(SerializableTimeSpan c1, TimeSpan c2)
        {
            return c1.TimeSpan - c2;
        }

        public static TimeSpan operator -(TimeSpan c1, SerializableTimeSpan c2)
        {
            return c1 - c2.TimeSpan;
        }

        public static TimeSpan operator +(SerializableTimeSpan c1, TimeSpan c2)
        {
            // Sums and differences come back as a plain TimeSpan; pass the result to the
            // constructor to store it again.
            return c1.TimeSpan + c2;
        }

        public static TimeSpan operator +(TimeSpan c1, SerializableTimeSpan c2)
        {
            return c1 + c2.TimeSpan;
        }

        public static bool operator > (TimeSpan c1, SerializableTimeSpan c2)
        {
            return c1 > c2.TimeSpan;
        }

        public static bool operator < (TimeSpan c1, SerializableTimeSpan c2)
        {
            return c1 < c2.TimeSpan;
        }

        public static bool operator >(SerializableTimeSpan c1, TimeSpan c2)
        {
            return c1.TimeSpan > c2;
        }

        public static bool operator <(SerializableTimeSpan c1, TimeSpan c2)
        {
            return c1.TimeSpan < c2;
        }

        public static bool operator >= (TimeSpan c1, SerializableTimeSpan c2)
        {
            return c1 >= c2.TimeSpan;
        }

        public static bool operator <= (TimeSpan c1, SerializableTimeSpan c2)
        {
            return c1 <= c2.TimeSpan;
        }

        public static bool operator >=(SerializableTimeSpan c1, TimeSpan c2)
        {
            return c1.TimeSpan >= c2;
        }

        public static bool operator <=(SerializableTimeSpan c1, TimeSpan c2)
        {
            return c1.TimeSpan <= c2;
        }

        // Funciton
        public TimeSpan Subtract(TimeSpan value)
        {
            // Returns a TimeSpan and leaves this value unchanged.
            return TimeSpan.Subtract(value);
        }

        public override int GetHashCode()
        {
            // Gives the same hash as the wrapped TimeSpan.
            return TimeSpan.GetHashCode();
        }
    }
}
