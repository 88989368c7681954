/*
 * A singleton that runs countdown timers for registered components, ticking them about every 0.1
 * seconds and saving their state through the base class's Load and OnSave. TimeComponents holds
 * the live components by Identification; TimeComponentData holds the records loaded from or
 * written to storage. A tick updates every live timer and queues expired ones; expirations and
 * then pending cancellations are applied afterwards, so the dictionary is not changed while it is
 * being walked. After Instance loads data, AddInitializeTimer restores a saved timer and
 * AddNewTimer starts a fresh one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.Persistence;
using Nordedor.Framework.Core.Serialization;
using UnityEngine;

namespace Nordedor.Framework.Utils.TimeManazment.TimedComponents
{
    public class TimedComponentsManager : PersistentMonoBehaviour<TimeComponentsCollection>
    {
        private static Guid Key;

        private static TimedComponentsManager _instance;

        /// <summary>
        /// True only while AddNewTimer runs; Update skips ticks while it is set.
        /// </summary>
        private bool pauseUpdate;
        
        private Dictionary<string, ITimedComponent> TimeComponents = new Dictionary<string, ITimedComponent>();
        /// <summary>
        /// Loaded records by Id; a record stays here until its component expires or is cancelled.
        /// </summary>
        private Dictionary<string, TimeComponentData> TimeComponentData = new Dictionary<string, TimeComponentData>();
        /// <summary>
        /// Filled during a tick and emptied at the end of the same tick.
        /// </summary>
        private List<ITimedComponent> ExpiredComponents = new List<ITimedComponent>();
        /// <summary>
        /// Filled by CancelComponent; the next tick removes these components without calling
        /// OnExpired.
        /// </summary>
        private List<ITimedComponent> CancelComponents = new List<ITimedComponent>();

        /// <summary>
        /// Lazily binds to a manager found in the scene, or creates one, and loads its saved data
        /// on first access.
        /// </summary>
        public static TimedComponentsManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    InstantiateAndInitialize();    
                }
                
                return _instance;
            }
        }
        
        static void InstantiateAndInitialize()
        {
            var timedComponentManager = FindObjectOfType<TimedComponentsManager>();

            if (timedComponentManager == null)
            {
                // A created manager is marked persistent and gets its data key before Load runs.
                var gameObject = new GameObject("TimedComponentsManager");
                _instance = gameObject.AddComponent<TimedComponentsManager>();
                _instance._Persistent = true;
                _instance._UniqueDataKey = Key.ToString();
            }
            else
            {
                _instance = timedComponentManager;
            }
            
            _instance.Load();
        }
        

        protected override void OnLoaded(TimeComponentsCollection loadeData)
        {
            // Duplicate Ids in saved data make ToDictionary throw, and a null list does too.
            TimeComponentData = loadeData.TimeComponents.ToDictionary(x => x.Id, x => x);
        }

        /// <summary>
        /// Builds the save from both maps. Known records are refreshed from their live components
        /// or stamped with the current time, then live components with no record are added.
        /// </summary>
        protected override TimeComponentsCollection OnSave()
        {
            var saveData = new TimeComponentsCollection {TimeComponents = new List<TimeComponentData>()};
            
            foreach (var data in TimeComponentData.Values)
            {
                if (TimeComponents.ContainsKey(data.Id))
                {
                    // The record objects are updated in place, so the records held in
                    // TimeComponentData change as well.
                    data.ExpireIn = TimeComponents[data.Id].ExpireIn;
                    data.LastRefreshed = TimeComponents[data.Id].LastRefreshed;
                    data.StartedTime = TimeComponents[data.Id].StartedTime;
                    data.Paused = TimeComponents[data.Id].Paused;
                    data.PausedTime = TimeComponents[data.Id].PauseTime;
                    saveData.TimeComponents.Add(data);
                }
                else
                {
                    // A record with no live component keeps its timing and only gets a new
                    // LastRefreshed.
                    data.LastRefreshed = new SerializableDateTime(TimeService.Now);
                    saveData.TimeComponents.Add(data);
                }
            }

            foreach (var timeComponent in TimeComponents.Values)
            {
                // Checks every saved entry, so for each live component the cost grows with the
                // number of records.
                if (saveData.TimeComponents.All(x => x.Id != timeComponent.Identification))
                {
                    var data = new TimeComponentData
                    {
                        Id = timeComponent.Identification,
                        ExpireIn = timeComponent.ExpireIn,
                        LastRefreshed = timeComponent.LastRefreshed,
                        StartedTime = timeComponent.StartedTime,
                        Paused = timeComponent.Paused,
                        PausedTime = timeComponent.PauseTime,
                    };
                    
                    saveData.TimeComponents.Add(data);
                }
            }
            
            return saveData;
        }

        private float nextUpdate = .1f;
        private float updatePeriod = .1f;

        private void Update()
        {
            if (pauseUpdate)
            {
                return;
            }
            
            // Runs at most one tick per frame; with Time.time 0.35, the next tick is at 0.45 or
            // later.
            if (Time.time >= nextUpdate)
            {
                nextUpdate = Time.time + updatePeriod;
                UpdateEveryXSecond();
            }
        }

        private void UpdateEveryXSecond()
        {
            // ElementAt walks the dictionary from the start for each index, so a tick costs grows
            // with the square of the timer count.
            for (var i = 0; i < TimeComponents.Count; i++)
            {
                var component = TimeComponents.ElementAt(i);
                UpdateTimedComponent(component.Value);
            }

            foreach (var component in ExpiredComponents.ToList())
            {
                // Expired components are handled before cancellations, so one in both lists is
                // expired and its OnExpired still runs.
                ExpireComponent(component);
                ExpiredComponents.Remove(component);
            }

            foreach (var component in CancelComponents.ToList())
            {
                RemoveComponent(component);
                CancelComponents.Remove(component);
            }
        }

        /// <summary>
        /// Starts a timer from now for the given span, replacing a registration that is waiting to
        /// be cancelled.
        /// </summary>
        public void AddNewTimer(ITimedComponent component, TimeSpan timer)
        {
            pauseUpdate = true;
            // A pending cancellation is applied at once, dropping the live entry and its saved
            // record so the Add below succeeds.
            if (CancelComponents.Contains(component) && TimeComponents.ContainsKey(component.Identification))
            {
                TimeComponents.Remove(component.Identification);
                TimeComponentData.Remove(component.Identification);
                CancelComponents.Remove(component);
            }
            else
            {
                CancelComponents.Remove(component);
            }
            
            component.StartedTime = new SerializableDateTime(TimeService.Now);
            // A timer of 5 minutes started at 12:00 expires at 12:05.
            component.ExpireIn = new SerializableDateTime(TimeService.Now).Add(timer);
            component.Paused = false;
            
            try
            {
                // Add throws if the Identification is still registered without a pending cancel;
                // finally clears pauseUpdate either way.
                TimeComponents.Add(component.Identification, component );
            }
            finally
            {
                pauseUpdate = false;
            }
        }
        
        /// <summary>
        /// Restores a saved timer for the component. It returns true when the component is now
        /// registered, and false when there is neither a record nor a live entry.
        /// </summary>
        public bool AddInitializeTimer(ITimedComponent component)
        {
            // This checks the saved record rather than the live entry; a pending cancel deletes
            // that record, so nothing is restored after it.
            if (CancelComponents.Contains(component) && TimeComponentData.ContainsKey(component.Identification))
            {
                TimeComponents.Remove(component.Identification);
                TimeComponentData.Remove(component.Identification);
                CancelComponents.Remove(component);
            }
            else
            {
                CancelComponents.Remove(component);
            }

            // Restores only when a record exists and the Identification is not already live, so a
            // second call leaves the first registration untouched.
            if (TimeComponentData.ContainsKey(component.Identification) && !TimeComponents.ContainsKey(component.Identification))
            {
                var timedComponentData = TimeComponentData[component.Identification];
                
                component.ExpireIn = timedComponentData.ExpireIn;
                component.StartedTime = timedComponentData.StartedTime; 
                component.LastRefreshed = timedComponentData.LastRefreshed;
                component.Paused = timedComponentData.Paused;
                component.PauseTime = timedComponentData.PausedTime;
                
                TimeComponents.Add(component.Identification, component );

                return true;
            }
            else
            {
                // True here means a live entry already exists; false means there is nothing to
                // restore.
                return TimeComponents.ContainsKey(component.Identification);
            }
        }
        
        private void UpdateTimedComponent(ITimedComponent comonent)
        {
            // LastRefreshed is updated even for paused timers, which otherwise stay frozen.
            comonent.LastRefreshed = new SerializableDateTime(TimeService.Now);
            if (comonent.Paused)
            {
                return;
            }
            
            // At or past ExpireIn the remaining time is reported as zero and the component is
            // queued; the later pass removes it.
            if (TimeService.Now >= comonent.ExpireIn)
            {
                comonent.UpdateRemainingTime(new TimeSpan());
                ExpiredComponents.Add(comonent);
            }
            else
            {
                // With ExpireIn at 12:05 and now at 12:03, the remaining time reported is 2
                // minutes.
                comonent.UpdateRemainingTime(comonent.ExpireIn - TimeService.Now);
            }
        }

        private void ExpireComponent(ITimedComponent comonent)
        {
            // Removal comes before OnExpired, so the callback can start a new timer with the same
            // Identification without Add throwing.
            RemoveComponent(comonent);
            comonent.OnExpired();
        }

        /// <summary>
        /// Drops both the live entry and the saved record, so the timer is gone from the next save.
        /// </summary>
        private void RemoveComponent(ITimedComponent comonent)
        {
            TimeComponents.Remove(comonent.Identification);
            
            if(TimeComponentData.ContainsKey(comonent.Identification))
                TimeComponentData.Remove(comonent.Identification);
        }

        /// <summary>
        /// Only live components are queued; removal happens on the next tick, and IsRunning stays
        /// true until then.
        /// </summary>
        public void CancelComponent(ITimedComponent comonent)
        {
            if (TimeComponents.ContainsKey(comonent.Identification))
            {
                CancelComponents.Add(comonent);
            }
        }
        
        /// <summary>
        /// Sets the flag even if the component is not registered; a second call while paused moves
        /// PauseTime, so resuming adds only the time since that call.
        /// </summary>
        public void PauseComponent(ITimedComponent comonent)
        {
            comonent.Paused = true;
            comonent.PauseTime = new SerializableDateTime(TimeService.Now);
        }
        
        public bool ResumeComponent(ITimedComponent comonent)
        {
            if (TimeComponents.ContainsKey(comonent.Identification) && TimeComponents[comonent.Identification].Paused)
            {
                var timeComponent = TimeComponents[comonent.Identification];
                // Both times shift by the paused span: paused at 10:00 with ExpireIn 10:05 and
                // resumed at 10:02, ExpireIn becomes 10:07 and 5 minutes still remain.
                timeComponent.ExpireIn = timeComponent.ExpireIn.Add(TimeService.Now - timeComponent.PauseTime);
                timeComponent.StartedTime = timeComponent.StartedTime.Add(TimeService.Now - timeComponent.PauseTime);
                timeComponent.Paused = false;
                
                return true;
            }

            // False when the component is not registered or is not paused.
            return false;
        }

        public bool IsRunning(ITimedComponent component)
        {
            // Paused and pending-cancel components count as running; only one queued as expired
            // within the current tick does not.
            return TimeComponents.ContainsKey(component.Identification) && !ExpiredComponents.Contains(TimeComponents[component.Identification]);
        }

        public List<ITimedComponent> GetRunningComponents()
        {
            // A new list, so callers can change it without touching the registry; it includes
            // paused and pending-cancel entries.
            return TimeComponents.Values.ToList();
        }

        public List<TimeComponentData> GetSavedComponents()
        {
            return TimeComponentData.Values.ToList();
        }

    }

    /// <summary>
    /// The root object passed to and from the base class's save and load.
    /// </summary>
    [Serializable]
    public class TimeComponentsCollection
    {
        public List<TimeComponentData> TimeComponents;
    }

    /// <summary>
    /// The saved state of one timer, matched to a live component by Id.
    /// </summary>
    [Serializable]
    public class TimeComponentData
    {
        public string Id;
        public SerializableDateTime ExpireIn;
        public SerializableDateTime LastRefreshed;
        public SerializableDateTime StartedTime;
        public SerializableDateTime PausedTime;
        public bool Paused;
    }
}
