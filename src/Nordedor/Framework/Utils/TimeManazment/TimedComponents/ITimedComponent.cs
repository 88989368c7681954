/*
 * Countdown component contract named by Identification. It stores expiry, start, last-refresh and
 * pause times as SerializableDateTime, and a Paused flag. UpdateRemainingTime receives a TimeSpan,
 * OnExpired and OnTimerExpired handle expiry, and PauseTimer and ResumeTimer toggle the pause.
 */
using Nordedor.Framework.Components.Panels;
using System;
using Nordedor.Framework.Core.Serialization;

namespace Nordedor.Framework.Utils.TimeManazment.TimedComponents
{
    public interface ITimedComponent 
    {
        string Identification { get; }
        SerializableDateTime ExpireIn { get; set; }
        SerializableDateTime StartedTime { get; set; }
        SerializableDateTime LastRefreshed { get; set; }
        /// <summary>
        /// Passes the component itself as the event argument, so handlers can read its
        /// Identification.
        /// </summary>
        event EventHandler<ITimedComponent> OnTimerExpired;

        bool Paused { get; set; }
        /// <summary>
        /// Pairs with Paused; the two are separate settable members, so keep them consistent when
        /// writing one.
        /// </summary>
        SerializableDateTime PauseTime { get; set; }

        void UpdateRemainingTime(TimeSpan remaining);
        void OnExpired();
        void ResumeTimer();
        void PauseTimer();
    }
}
