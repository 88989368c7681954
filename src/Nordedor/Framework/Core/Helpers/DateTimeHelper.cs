/*
 * Formats time intervals as text, either as colon-separated digits or as unit-suffixed countdowns.
 * The DateTime overloads measure from TimeService.Now to the given time and pass the seconds to
 * the float overloads. Those show only the units from the largest nonzero one down.
 */
using System;

namespace Nordedor.Framework.Core.Helpers
{
    public class DateTimeHelper
    {
        public static string FormatTimeIntervalDigital(DateTime time)
        {
            return FormatTimeIntervalDigital((float) time.Subtract(TimeService.Now).TotalSeconds);
        }

        public static string FormatTimeIntervalCountDown(DateTime endTime)
        {
            return FormatTimeIntervalCountdown((float) endTime.Subtract(TimeService.Now).TotalSeconds);
        }

        /// <summary>
        /// Chooses the layout by the largest nonzero unit. For example, 3725 seconds is 1 h 2 min 5
        /// s and prints "01:02:05", while 42 seconds prints "0:42". Fractions of a second are
        /// dropped.
        /// </summary>
        public static string FormatTimeIntervalDigital(float secs)
        {
            var t = TimeSpan.FromSeconds(secs);

            if (t.Days > 0)
            {
                return string.Format("{0:00}:{1:00}:{2:00}:{3:00}", t.Days, t.Hours, t.Minutes, t.Seconds);
            }

            if (t.Days == 0 && t.Hours > 0)
            {
                return string.Format("{0:00}:{1:00}:{2:00}", t.Hours, t.Minutes, t.Seconds);
            }

            if (t.Hours == 0 && t.Minutes > 0)
            {
                return string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
            }

            return string.Format("0:{0:00}", t.Seconds);
        }

        /// <summary>
        /// Uses the same branch choice as the digital form, without padding. For example, 90
        /// seconds prints "1m 30s".
        /// </summary>
        public static string FormatTimeIntervalCountdown(float secs)
        {
            var t = TimeSpan.FromSeconds(secs);

            if (t.Days > 0)
            {
                return string.Format("{0}d {1}h {2}m {3}s", t.Days, t.Hours, t.Minutes, t.Seconds);
            }

            if (t.Days == 0 && t.Hours > 0)
            {
                return string.Format("{0}h {1}m {2}s", t.Hours, t.Minutes, t.Seconds);
            }

            if (t.Hours == 0 && t.Minutes > 0)
            {
                return string.Format("{0}m {1}s", t.Minutes, t.Seconds);
            }

            return string.Format("{0}s", t.Seconds);
        }
        
        /// <summary>
        /// Unlike the float version, each unit is added only when it is nonzero, so 1 day 0 h 5 min
        /// 3 s gives "1d 5m 3s". Seconds are always added, so a zero interval gives "0s".
        /// </summary>
        public static string FormatTimeIntervalCountdown(TimeSpan interval)
        {
            var sInterval = string.Empty;

            if (interval.Days > 0)
            {
                sInterval += String.Format("{0}d ", interval.Days);
            }
            if (interval.Hours > 0)
            {
                sInterval += string.Format(" {0}h ", interval.Hours);
            }
            if (interval.Minutes > 0)
            {
                sInterval += string.Format("{0}m ", interval.Minutes);;
            }

            sInterval += string.Format("{0}s", interval.Seconds);

            return sInterval;
        }

      

        /// <summary>
        /// The argument is read as milliseconds. Under a minute, with any seconds or milliseconds,
        /// it prints seconds to one decimal, so 1500 gives "1.5s". Otherwise it prints only the
        /// seconds component. The decimal separator follows the current culture.
        /// </summary>
        public static string FormatTimeIntervalCountdownMiliseconds(double secs)
        {
            var t = TimeSpan.FromMilliseconds(secs);

            if (t.Minutes == 0 && (t.Seconds > 0 || t.Milliseconds > 0))
            {
                return string.Format("{0:F1}s", t.TotalMilliseconds / 1000);
            }

            return string.Format("{0}s", t.Seconds);
        }
    }
}
