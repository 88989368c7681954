/*
 * MonoBehaviour timed component: subclasses supply the id through GetComponentId and handle
 * progress in UpdateRemainingTime, while scheduling calls go to TimedComponentsManager.Instance.
 * Remaining and Expired are computed from ExpireIn against TimeService.Now on every read.
 */
using System;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.Serialization;
using UnityEngine;

namespace Nordedor.Framework.Utils.TimeManazment.TimedComponents
{
    public abstract class TimedComponentBase : MonoBehaviour, ITimedComponent
    {
        public string Identification
        {
            // Read anew on each access, so the id follows whatever GetComponentId returns at that
            // moment.
            get { return GetComponentId(); }
        }

        public SerializableDateTime ExpireIn { get; set; }
        public SerializableDateTime StartedTime { get; set; }
        public SerializableDateTime LastRefreshed { get; set; }
        public bool Paused { get; set; }
        public SerializableDateTime PauseTime { get; set; }
        public event EventHandler<ITimedComponent> OnTimerExpired;
        protected abstract string GetComponentId();

        /// <summary>
        /// Turns negative once ExpireIn has passed, e.g. ExpireIn 10:00:30 with Now 10:00:40 gives
        /// minus ten seconds.
        /// </summary>
        public TimeSpan Remaining => ExpireIn - TimeService.Now;
        /// <summary>
        /// Strict comparison, so at the exact expiry instant Expired is false while Remaining is
        /// zero.
        /// </summary>
        public virtual bool Expired => TimeService.Now > ExpireIn;

        public abstract void UpdateRemainingTime(TimeSpan remaining);

        public virtual bool InitTimer()
        {
            return TimedComponentsManager.Instance.AddInitializeTimer(this);
        }

        public virtual void SetTimer(TimeSpan duration)
        {
            TimedComponentsManager.Instance.AddNewTimer(this, duration);
        }

        public virtual void OnExpired()
        {
            OnTimerExpired?.Invoke(this, this);
        }

        public virtual void ResumeTimer()
        {
            TimedComponentsManager.Instance.ResumeComponent(this);
        }

        public virtual void PauseTimer()
        {
            TimedComponentsManager.Instance.PauseComponent(this);
        }

        public virtual void Cancel()
        {
            TimedComponentsManager.Instance.CancelComponent(this);
        }
    }
}
