/*
 * Shared bookkeeping for timer managers: two hash sets hold running and paused components, and
 * subclasses move timers between them. Resume restarts every paused timer and moves it to the
 * running set. GetLatestComponent scans for the timer whose ExpireIn lies furthest ahead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Core;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;

namespace _Scripts.Timers
{
    public class TimeComponentManagerBase<T> where T : ITimedComponent
    {
        protected HashSet<T> RunningTimers = new HashSet<T>();
        protected HashSet<T> PausedTimers = new HashSet<T>();

        public List<T> GetRunningTimers() => RunningTimers.ToList();
        
        public List<ITimedComponent> GetRunningTimeComponents() => RunningTimers.Select(x => (ITimedComponent)x).ToList();

        public void Resume()
        {
            foreach (var timer in PausedTimers)
            {
                timer.ResumeTimer();
                RunningTimers.Add(timer);
            }

            // Clear runs after the loop because the set cannot change while it is enumerated.
            PausedTimers.Clear();
        }

        public ITimedComponent GetLatestComponent()
        {
            return GetLatestComponent(RunningTimers.ToList());
        }

        /// <summary>
        /// The scan starts from TimeService.Now, so an expired timer is never picked and default is
        /// returned if none expires later; for expiries at now+5s and now+20s, the second wins.
        /// </summary>
        public T GetLatestComponent(List<T> components)
        {
            DateTime expire = TimeService.Now;
            T returnValue = default(T);
            foreach (T timer in components)
            {
                if (expire < timer.ExpireIn)
                {
                    expire = timer.ExpireIn.DateTime;
                    returnValue = timer;
                }
            }

            return returnValue;
        }
    }
}
