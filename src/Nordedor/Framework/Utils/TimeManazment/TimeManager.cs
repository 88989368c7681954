using System;
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Core.Serialization;
using UnityEngine;

namespace Nordedor.Framework.Utils.TimeManazment
{
    /// <summary>
    /// Keeps timers in three save-data maps: running, expired, and a subset of expired ones not yet
    /// reported by IsFirstTimeExpiredRequest. A timer id is in running or expired, not both.
    /// </summary>
    public class TimeManager
    {
        private readonly TimeManagerVO m_TimeManagerVO;

        /// <summary>
        /// Signal emitted when some timer expires. Event parm is expired timer info;
        /// </summary>
        public strange.extensions.signal.impl.Signal<TimerInfoVO> SignalExpiredTimer;
        
        /// <summary>
        /// Singal emitted after refresh timers - some timer switched from running to expired state etc Usefull for timer managaer UI
        /// </summary>
        public strange.extensions.signal.impl.Signal SignalRefresh;
        
        
        /// <summary>
        /// Per-id callbacks are held only in memory and are not part of the saved TimeManagerVO.
        /// </summary>
        private readonly Dictionary<string,ExpiredCallback> m_SignalExpiredTimerById;
        
        /// <summary>
        /// Ids found expired during a Refresh pass are collected here, because the running map
        /// cannot be changed while it is being enumerated.
        /// </summary>
        private readonly List<string> m_MoveToExpired=new List<string>();
        
        
        private static TimeManager m_Instance;

        #region Public methods

        /// <summary>
        /// Constructor
        /// </summary>
        public TimeManager(TimeManagerVO timeManagerVO)
        {
            m_TimeManagerVO = timeManagerVO;
            this.SignalExpiredTimer=new strange.extensions.signal.impl.Signal<TimerInfoVO>();
            this.SignalRefresh=new strange.extensions.signal.impl.Signal();
            m_SignalExpiredTimerById=new Dictionary<string, ExpiredCallback>();
            // Refresh runs on a repeating 5 second frame-time timeout, so between polls a timer
            // can stay in the running map for up to about 5 seconds past its expiry.
            UpdateSingleton.Instance.Add(this.Refresh,5);
            // Moves timers that expired while the loaded data was not being polled before any
            // caller reads it.
            Refresh();
        }

        /// <summary>
        /// Add timer id and method callback for the signal of expired timer, on expired will be execute assigned callback function. 
        /// </summary>
        /// <param name="id">ID of timer</param>
        /// <param name="action">Callback for expired timer</param>
        public void AddSignalExpired(string id, Action<TimerInfoVO> action)
        {
            if (!this.m_SignalExpiredTimerById.ContainsKey(id))
            {
                // One ExpiredCallback per id; an action that is already registered for this id is
                // not added twice.
                this.m_SignalExpiredTimerById[id] = new ExpiredCallback();
            }  
            this.m_SignalExpiredTimerById[id].AddAction(action);
        }
        
        /// <summary>
        /// Remove timer id and method callback for the single of expired timer
        /// </summary>
        public void RemoveSignalExpired(string id,Action<TimerInfoVO> action)
        {
            if (this.m_SignalExpiredTimerById.ContainsKey(id))
            {
                this.m_SignalExpiredTimerById[id].RemoveAction(action);
            } 
        }

        /// <summary>
        /// Remove expireted timer(not running timer) Usefull for destroy unnecessary unexpireted but unnecessary timer after game close or pause
        /// </summary>
        public void RemoveExpireted()
        {
            // Running timers are kept; only expired ones and their pending first-time flags are
            // dropped.
            this.m_TimeManagerVO._ExpiredTimer.Clear();
            this.m_TimeManagerVO._FirstTimeExpiredRequestTimer.Clear();
        }

        /// <summary>
        /// Remove all timers
        /// </summary>
        public void Clear()
        {
            this.RemoveExpireted();
            this.m_TimeManagerVO._RunningTimer.Clear();
        }

        /// <summary>
        /// Set all running timer to expired 
        /// </summary>
        /// <param name="firstTimeExpirateRequest">Set firstTimeExpirateRequest to "true" is trigger SingaleExpiredTimer </param>
        public void ExpiredAll( bool firstTimeExpirateRequest )
        {
            // Copies the keys first because SetExpiredIfRunning removes entries from the running
            // map.
            List<string> list = this.m_TimeManagerVO._RunningTimer.Keys.ToList();
            for (int i = 0; i < list.Count; i++)
            {
                string id=list[i];
                SetExpiredIfRunning(id,firstTimeExpirateRequest);
            }
        }
        
        /// <summary>
        /// Create new running timer or refresh and update expired time of existing running timer
        /// </summary>
        /// <param name="id">Identification number of timer</param>
        /// <param name="expiredSecond">Timer duration in seconds</param>
        public bool CreateTimer(string id, float expiredSecond )
        {    
            TimerInfoVO timer=new TimerInfoVO();
            timer._Id=id;
            // Expiry is stored as an absolute UTC time, so the timer keeps counting while the game
            // is closed.
            timer._ExpirateDateTime=new SerializableDateTime(DateTime.UtcNow.Add(TimeSpan.FromSeconds(expiredSecond)));
            timer._ExpirateDateTimeString = timer._ExpirateDateTime.ToString();
            timer._IsExpired=false;
            timer._Duration=expiredSecond;
            timer._SecondsRemaining=expiredSecond;
            
            if (this.m_TimeManagerVO._RunningTimer.ContainsKey(id))
            {
                m_TimeManagerVO._RunningTimer[id] = timer;
                this.SignalRefresh.Dispatch();
                return true;
            }
            if (this.m_TimeManagerVO._ExpiredTimer.ContainsKey(id))
            {
                // Clears any pending first-time flag so the earlier expiry is not reported for the
                // new run.
                this.RemoveFromExpiredAndFirstTime(id);
                m_TimeManagerVO._RunningTimer[id] = timer;
                this.SignalRefresh.Dispatch();
                return true;
            }
            m_TimeManagerVO._RunningTimer[id] = timer;
            this.SignalRefresh.Dispatch();
            return false;
        }
        
        /// <summary>
        /// Add or remove second to running timer
        /// </summary>
        /// <param name="id">Timer identification</param>
        /// <param name="addSecond">Add second to timer</param>
        public bool IncreaseTimerIfRunning(string id,float addSecond)
        {
            if (m_TimeManagerVO._RunningTimer.ContainsKey(id))
            {
                // A negative addSecond shortens the timer. If that moves expiry into the past, the
                // timer moves to expired on the next Refresh.
                m_TimeManagerVO._RunningTimer[id]._ExpirateDateTime=m_TimeManagerVO._RunningTimer[id]._ExpirateDateTime.Add(TimeSpan.FromSeconds(addSecond));
                m_TimeManagerVO._RunningTimer[id]._ExpirateDateTimeString = m_TimeManagerVO._RunningTimer[id]._ExpirateDateTime.ToString();
                // _SecondsRemaining is a cached value that is only recomputed by GetTimerInfo.
                m_TimeManagerVO._RunningTimer[id]._SecondsRemaining+=addSecond;
                this.SignalRefresh.Dispatch();
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Check if is date expirated
        /// </summary>
        public static bool IsExpirated(SerializableDateTime date)
        {
            // Equal to now counts as expired.
            return date <= GetCurrentTime();
        }
        
        /// <summary>
        /// Remove timer
        /// </summary>
        /// <param name="id">Timer id</param>
        public void RemoveTimer(string id)
        {
            this.m_TimeManagerVO._RunningTimer.Remove(id);
            this.m_TimeManagerVO._ExpiredTimer.Remove(id);
            this.m_TimeManagerVO._FirstTimeExpiredRequestTimer.Remove(id);
            this.SignalRefresh.Dispatch();
        }
        
        /// <summary>
        /// Get Timer info
        /// </summary>
        /// <param name="id">Timer Identification</param>
        /// <returns>Timer info, if timer not exsist it return "null"</returns>
        public TimerInfoVO GetTimerInfo(string id)
        {
            // Refresh comes first, so a timer that has just passed its expiry is returned from the
            // expired map.
            Refresh();
            if (m_TimeManagerVO._ExpiredTimer.ContainsKey(id))
                return m_TimeManagerVO._ExpiredTimer[id];
            if (m_TimeManagerVO._RunningTimer.ContainsKey(id))
            {
                // The running timer's cached seconds are recomputed from the stored expiry, for
                // example expiry now+90s gives 90.
                m_TimeManagerVO._RunningTimer[id]._SecondsRemaining = (float)(m_TimeManagerVO._RunningTimer[id]._ExpirateDateTime - System.DateTime.UtcNow).TotalSeconds;
                return m_TimeManagerVO._RunningTimer[id];
            }
            return null;
        }
        
        /// <summary>
        /// Get timer expirate time
        /// </summary>
        /// <param name="timer">timer info</param>
        /// <returns>time left</returns>
        public static double GetTimerInfoExpireteTime(TimerInfoVO timer)
        {
            return timer._ExpirateDateTime.Subtract(GetCurrentTime()).TotalSeconds;
        }
        
        /// <summary>
        /// Get timer expirate time span
        /// </summary>
        /// <param name="timer">timer info</param>
        public static TimeSpan GetTimerInfoExpirateTimeSpan(TimerInfoVO timer)
        {
            return timer._ExpirateDateTime.Subtract(GetCurrentTime());
        }

        /// <summary>
        /// Get timer expirate time in format for UI
        /// </summary>
        /// <param name="timer">timer info</param>
        public string GetTimerInfoExpireteTimeFormat(TimerInfoVO timer)
        {
            return Core.Helpers.DateTimeHelper.FormatTimeIntervalDigital((float) GetTimerInfoExpireteTime(timer));
        }

        /// <summary>
        /// Get timer expirate time in format for UI
        /// </summary>
        /// <param name="timerId">timer info id</param>
        public string GetTimerInfoExpireteTimeFormat(string timerId)
        {
            var timer = GetTimerInfo(timerId);
            // An unknown id is shown as "n/a" instead of a time.
            if (timer == null)
                return "n/a";
            
            return Core.Helpers.DateTimeHelper.FormatTimeIntervalDigital((float) GetTimerInfoExpireteTime(timer));
        }
        
        /// <summary>
        /// Check if timer is running
        /// </summary>
        /// <param name="id">Timer id</param>
        public bool IsRunning(string id)
        {
            Refresh();
            return m_TimeManagerVO._RunningTimer.ContainsKey(id);
        }
        
        /// <summary>
        /// Check if timer is expired
        /// </summary>
        /// <param name="id">Timerm id</param>
        public bool IsExpired(string id)
        {
            Refresh();
            return m_TimeManagerVO._ExpiredTimer.ContainsKey(id);
        }
        
        /// <summary>
        /// Check if timer is running or expired
        /// </summary>
        /// <param name="id">Timer id</param>
        public bool IsExist(string id)
        {
            return m_TimeManagerVO._ExpiredTimer.ContainsKey(id) || m_TimeManagerVO._RunningTimer.ContainsKey(id);
        }
        
        /// <summary>
        /// Check if not exist or expired
        /// </summary>
        /// <param name="id">Timer id</param>
        public bool NotExistsOrExpired(string id)
        {
            // IsExist does not refresh, but IsExpired does. A timer whose time has passed but has
            // not been moved yet is still treated as expired.
            return !this.IsExist(id) || this.IsExpired(id);
        }

        /// <summary>
        /// Cheks is running timer expired in first time.
        /// If timer just expired return true, to kwoledge about timer state change  
        /// </summary>
        public bool IsFirstTimeExpiredRequest(string id)
        {
            Refresh();
            if (m_TimeManagerVO._FirstTimeExpiredRequestTimer.ContainsKey(id))
            {
                 m_TimeManagerVO._FirstTimeExpiredRequestTimer.Remove(id);
                 return true;
            }
            return false;
        }
        
        /// <summary>
        /// Set running timer expired at current time
        /// </summary>
        /// <param name="id">Timer id</param>
        /// <param name="firstTimeExpirateRequest">If is set to "true" timer will be in FirstTimeExpiredRequestTimer</param>
        public bool SetExpiredIfRunning(string id, bool firstTimeExpirateRequest)
        {
            if (this.m_TimeManagerVO._RunningTimer.ContainsKey(id))
            {
                TimerInfoVO timer= m_TimeManagerVO._RunningTimer[id];
                timer._IsExpired=true;
                // Expiry is reset to now, so time-left values for this timer read as zero or less.
                timer._ExpirateDateTime.DateTime = DateTime.UtcNow;
                timer._ExpirateDateTimeString = timer._ExpirateDateTime.ToString();
                m_TimeManagerVO._RunningTimer.Remove(id);
                m_TimeManagerVO._ExpiredTimer[id] = timer;
                if (firstTimeExpirateRequest)
                {
                    // Only a forced expiry with the flag set is queued for
                    // IsFirstTimeExpiredRequest. Natural expiry in Refresh always queues it.
                    m_TimeManagerVO._FirstTimeExpiredRequestTimer[id] = timer;
                }
                if (this.m_SignalExpiredTimerById.ContainsKey(id))
                {
                    // Per-id callbacks run here, but SignalExpiredTimer is not dispatched on a
                    // forced expiry.
                    m_SignalExpiredTimerById[id].Execute(timer);
                }
                this.SignalRefresh.Dispatch();
                return true; 
            }
            return false;
        }
        
        /// <summary>
        /// Get all expired timers
        /// </summary>
        public List<TimerInfoVO> GetExpiredIds()
        {
            return m_TimeManagerVO._ExpiredTimer.Values.ToList();
        }
        
        /// <summary>
        /// Get all running timers
        /// </summary>
        public List<TimerInfoVO> GetRunningIds()
        {
            return m_TimeManagerVO._RunningTimer.Values.ToList();
        }
        
        /// <summary>
        /// Get all timers waiting for first expired request
        /// </summary>
        public List<TimerInfoVO> GetViewFirstTimeExpiredRequest() {
            return this.m_TimeManagerVO._FirstTimeExpiredRequestTimer.Values.ToList();
        } 
        
        /// <summary>
        /// Static method for get utc time
        /// </summary>
        public static DateTime GetCurrentTime()
        {
            return DateTime.UtcNow;
        }
        
        #endregion
        

        #region Private Methods

        private void RemoveFromExpiredAndFirstTime(string id)
        {
            this.m_TimeManagerVO._ExpiredTimer.Remove(id);
            if (this.m_TimeManagerVO._FirstTimeExpiredRequestTimer.ContainsKey(id))
            {
                this.m_TimeManagerVO._FirstTimeExpiredRequestTimer.Remove(id);
            }
            this.SignalRefresh.Dispatch();
        }
        
        
        /// <summary>
        /// Resresh timers - running to expired
        /// </summary>
        private void Refresh()
        {
            foreach (var keyValuePair in this.m_TimeManagerVO._RunningTimer)
            {
                if (IsExpirated(keyValuePair.Value._ExpirateDateTime))
                {
                    keyValuePair.Value._IsExpired = true;
                    // The timer goes into the first-time and expired maps now; it is removed from
                    // the running map in the second loop.
                    this.m_TimeManagerVO._FirstTimeExpiredRequestTimer[keyValuePair.Value._Id]= keyValuePair.Value;
                    this.m_TimeManagerVO._ExpiredTimer[keyValuePair.Value._Id] = keyValuePair.Value;
                    this.m_MoveToExpired.Add(keyValuePair.Value._Id);
                }
            }

            if (this.m_MoveToExpired.Count > 0)
            {
                List<TimerInfoVO> moved = new List<TimerInfoVO>();
                for (int i = 0; i < this.m_MoveToExpired.Count; i++)
                {
                    string movedId = this.m_MoveToExpired[i];
                    moved.Add(this.m_TimeManagerVO._RunningTimer[movedId]);
                    this.m_TimeManagerVO._RunningTimer.Remove(movedId);
                }
                this.m_MoveToExpired.Clear();
                for (int i = 0; i < moved.Count; i++)
                {
                    TimerInfoVO timer = moved[i];
                    string id = timer._Id;
                    // The timer is already out of the running map before listeners run, so they
                    // see the final state.
                    this.SignalExpiredTimer.Dispatch(timer);
                    if (this.m_SignalExpiredTimerById.ContainsKey(id))
                    {
                        this.m_SignalExpiredTimerById[id].Execute(timer);
                    }
                }
                this.SignalRefresh.Dispatch();
            }
        }
        
       
       #endregion

        #region static

        /// <summary>
        /// Init static singleton instance. Instance is initiated there only once. This must be called before user uses any functionality from this class.
        /// </summary>
        public static void Init(TimeManagerVO timeManagerVO)
        {
            // Calling Init a second time throws, and Instance throws before Init has been called.
            if (m_Instance == null)
                m_Instance = new TimeManager(timeManagerVO);
            else
                throw new NotImplementedException("Instancia uz bola z inicializovana");
              
        }

        /// <summary>
        /// Static instance. Instance must be initiated before calling this instance.
        /// </summary>
        public static TimeManager Instance
        {
            get
            {
                if (m_Instance == null)
                    throw new NotImplementedException("aplikacia nieje z inicializovana");
                return m_Instance;
            }
        }
        #endregion
    }
    
    /// <summary>
    /// Ordered, duplicate-free list of actions for one timer id.
    /// </summary>
    internal class ExpiredCallback
    {
        private readonly List<Action<TimerInfoVO>> m_UniqueActions;
        
        public ExpiredCallback()
        {
            this.m_UniqueActions=new List<Action<TimerInfoVO>>();
        }

        public void AddAction(Action<TimerInfoVO> action)
        {
            if (this.m_UniqueActions.IndexOf(action) == -1)
            {
                this.m_UniqueActions.Add(action);
            }
        }
        
        public void RemoveAction(Action<TimerInfoVO> action)
        {
          if (this.m_UniqueActions.IndexOf(action) != -1)
          {
              this.m_UniqueActions.Remove(action);
          }
        }

        public void Execute(TimerInfoVO timeiInfoVo)
        {
            List<Action<TimerInfoVO>> actions = new List<Action<TimerInfoVO>>(this.m_UniqueActions);
            for (int i = 0; i < actions.Count; i++)
            {
                // An exception in one action stops the rest and propagates to the caller that
                // expired the timer.
                actions[i].Invoke(timeiInfoVo);
            }
        }
    }
    
    
}
