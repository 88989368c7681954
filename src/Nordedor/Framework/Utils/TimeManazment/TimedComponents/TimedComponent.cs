/*
 * Plain-object timer that stores its own id, expiry, start, refresh and pause timestamps and
 * passes every scheduling action to TimedComponentsManager.Instance: initialize, add, pause,
 * resume, cancel and the running check. Listeners hear of progress or expiry only when outside
 * code calls UpdateRemainingTime or OnExpired.
 */
using System;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.Serialization;

namespace Nordedor.Framework.Utils.TimeManazment.TimedComponents
{
    public class TimedComponent : ITimedComponent
    {
        public string Identification { get; private set; }
        public SerializableDateTime ExpireIn { get; set; }
        public SerializableDateTime StartedTime { get; set; }
        public SerializableDateTime LastRefreshed { get; set; }
        public bool Paused { get; set; }
        public SerializableDateTime PauseTime { get; set; }
        
        public event EventHandler<ITimedComponent> OnTimerExpired;
        public event EventHandler<TimeSpan> OnRemainingTimeUpdate;
        
        public bool Running { 
            get
            {
                return TimedComponentsManager.Instance.IsRunning(this);
            }
        }
        
        /// <summary>
        /// Identification has a private setter, so this is the only way to assign it; nothing here
        /// rejects a null or repeated id.
        /// </summary>
        public virtual void SetId(string id)
        {
            Identification = id;
        }

        /// <summary>
        /// Returns whatever AddInitializeTimer reports; unlike AddTimer it takes no interval.
        /// </summary>
        public virtual bool Initialize()
        {
            return TimedComponentsManager.Instance.AddInitializeTimer(this);
        }

        public virtual void AddTimer(TimeSpan interval)
        {
            TimedComponentsManager.Instance.AddNewTimer(this, interval);
        }
        
        public void UpdateRemainingTime(TimeSpan remaining)
        {
            OnRemainingTimeUpdate?.Invoke(this, remaining);
        }

        public void ResumeTimer()
        {
            TimedComponentsManager.Instance.ResumeComponent(this);
        }

        public void PauseTimer()
        {
            TimedComponentsManager.Instance.PauseComponent(this);
        }

        public void Cancel()
        {
            TimedComponentsManager.Instance.CancelComponent(this);
        }

        public void OnExpired()
        {
            // The component is both the sender and the event argument.
            OnTimerExpired?.Invoke(this, this);
        }
    }
}
