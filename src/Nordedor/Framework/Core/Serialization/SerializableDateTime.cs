/*
 * Stores a DateTime as its tick count in a serialized long field, so the value survives Unity
 * serialization and JsonUtility, which cannot store a DateTime directly. Every property and method
 * rebuilds a DateTime from the ticks and delegates to it. Each Add or Subtract that yields a date
 * returns a new value and leaves this one unchanged. Operators mix this type with a plain DateTime
 * on either side and return plain TimeSpan or bool results.
 */
using System;
using UnityEngine;

namespace Nordedor.Framework.Core.Serialization
{
    /// <summary>
    /// Class for serialize dateTime and using it outside Unity Object
    /// </summary>
    [Serializable]
    public struct SerializableDateTime
    {
        /// <summary>
        /// A default instance holds 0 ticks, which reads back as DateTime.MinValue.
        /// </summary>
        [SerializeField]
        private long _ticks;

        public SerializableDateTime(DateTime dateTime)
        {
            _ticks = dateTime.Ticks;
        }

        public DateTime DateTime
        {
            // new DateTime(ticks) has Kind Unspecified, so whether the original was UTC or local
            // time is lost; callers must know which one was stored.
            get { return new DateTime(_ticks); }
            set { _ticks = value.Ticks; }
        }

        public DateTime Date
        {
            get { return DateTime.Date; }
        }

        public int Month
        {
            get { return DateTime.Month; }
        }

        public int Day
        {
            get { return DateTime.Day; }
        }

        // Operators
        public static TimeSpan operator -(SerializableDateTime c1, DateTime c2)
        {
            return c1.DateTime - c2;
        }

        public static TimeSpan operator -(DateTime c1, SerializableDateTime c2)
        {
            return c1 - c2.DateTime;
        }

        public static bool operator > (DateTime c1, SerializableDateTime c2)
        {
            return c1 > c2.DateTime;
        }

        public static bool operator < (DateTime c1, SerializableDateTime c2)
        {
            return c1 < c2.DateTime;
        }

        public static bool operator >(SerializableDateTime c1, DateTime c2)
        {
            return c1.DateTime > c2;
        }

        public static bool operator <(SerializableDateTime c1, DateTime c2)
        {
            return c1.DateTime < c2;
        }

        public static bool operator >= (DateTime c1, SerializableDateTime c2)
        {
            return c1 >= c2.DateTime;
        }

        public static bool operator <= (DateTime c1, SerializableDateTime c2)
        {
            return c1 <= c2.DateTime;
        }

        public static bool operator >=(SerializableDateTime c1, DateTime c2)
        {
            return c1.DateTime >= c2;
        }

        public static bool operator <=(SerializableDateTime c1, DateTime c2)
        {
            return c1.DateTime <= c2;
        }

        public static bool operator ==(SerializableDateTime c1, DateTime c2)
        {
            // Equality compares raw ticks, which agrees with DateTime's own equality, since that
            // also ignores Kind.
            return c1._ticks == c2.Ticks;
        }

        public static bool operator !=(SerializableDateTime c1, DateTime c2)
        {
            return c1._ticks != c2.Ticks;
        }

        public static bool operator ==(DateTime c1, SerializableDateTime c2)
        {
            return c1.Ticks == c2._ticks;
        }

        public static bool operator !=(DateTime c1, SerializableDateTime c2)
        {
            return c1.Ticks != c2._ticks;
        }

        // Funciton
        public SerializableDateTime Add(TimeSpan value)
        {
            // The receiver is not modified; assign the result to keep the change.
            return new SerializableDateTime(DateTime.Add(value));
        }

        public SerializableDateTime Add(SerializableTimeSpan value)
        {
            // This goes through SerializableTimeSpan.TimeSpan, so both wrappers use the same tick
            // scale.
            return new SerializableDateTime(DateTime.Add(value.TimeSpan));
        }

        public SerializableDateTime AddDays(double value)
        {
            return new SerializableDateTime(DateTime.AddDays(value));
        }

        public SerializableDateTime AddTicks(long value)
        {
            return new SerializableDateTime(DateTime.AddTicks(value));
        }

        public SerializableDateTime AddHours(double value)
        {
            return new SerializableDateTime(DateTime.AddHours(value));
        }

        public SerializableDateTime AddMilliseconds(double value)
        {
            return new SerializableDateTime(DateTime.AddMilliseconds(value));
        }

        public SerializableDateTime AddMinutes(double value)
        {
            return new SerializableDateTime(DateTime.AddMinutes(value));
        }

        public SerializableDateTime AddMonths(Int32 months)
        {
            // DateTime.AddMonths keeps the day where it can and otherwise clamps to the month's
            // end; January 31 plus one month gives the last day of February.
            return new SerializableDateTime(DateTime.AddMonths(months));
        }

        public SerializableDateTime AddSeconds(double value)
        {
            return new SerializableDateTime(DateTime.AddSeconds(value));
        }

        public SerializableDateTime AddYears(Int32 value)
        {
            return new SerializableDateTime(DateTime.AddYears(value));
        }

        public TimeSpan Subtract(DateTime value)
        {
            // Subtracting a DateTime gives a TimeSpan, while subtracting a TimeSpan gives a new
            // SerializableDateTime.
            return DateTime.Subtract(value);
        }

        public SerializableDateTime Subtract(TimeSpan value)
        {
            return new SerializableDateTime(DateTime.Subtract(value));
        }

        public override int GetHashCode()
        {
            // Hashing the rebuilt DateTime gives equal tick counts equal hashes.
            return DateTime.GetHashCode();
        }
    }
}
