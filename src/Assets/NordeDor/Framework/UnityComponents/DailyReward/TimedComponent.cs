/*
 * Runs a countdown that persists across sessions. Each component keeps its next expiry time in
 * PlayerPrefs under SaveId, restores it on enable, and writes it on disable or reset. Update polls
 * Check at most once per _CheckEvery interval. Check fires the subclass's TriggerExpire once, when
 * the TimeService time reaches the stored moment. ResetTime schedules the next expiry one
 * _RewardInterval from now and re-arms the trigger. The subclasses forward expiry to a C# event or
 * to a UnityEvent.
 */
using System;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.Serialization;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Nordedor.Framework.UnityComponents.DailyReward
{

    public abstract class TimedComponent : MonoBehaviour
    {
        [StackableDecorator.Box(2, 2, 2, 2)]
        [StackableDecorator.Label(title = "SaveId (required)", icon = "console.infoicon.sml")]
        [StackableDecorator.StackableField]
        public string SaveId;

        public SerializableTimeSpan _RewardInterval;
        public SerializableTimeSpan _CheckEvery;
        public SerializableDateTime _NextReward;


        public abstract void TriggerExpire();

        private float m_lastTime = 0;

        /// <summary>
        /// Latches after one expiry so later checks stay silent until ResetTime clears it. It is
        /// not saved, so after a reload an already-expired timer fires again.
        /// </summary>
        private bool m_triggered;

        public void Check()
        {
            if (TimeService.Now >= _NextReward && m_triggered == false)
            {
                TriggerExpire();
                m_triggered = true;
            }
        }

        public virtual void ResetTime()
        {
            _NextReward = new SerializableDateTime(TimeService.Now).Add(_RewardInterval.TimeSpan);

            m_triggered = false;
            Save();
        }

        public TimeSpan Remaining()
        {
            return (_NextReward - TimeService.Now);
        }

        private void OnEnable()
        {
            // With no saved value, or one that fails to parse, the first enable starts a fresh
            // interval from now.
            if (Load() == false)
            {
                ResetTime();
            }
        }

        private void OnDisable()
        {
            Save();
        }

        bool Save()
        {
            try
            {
                var json = JsonUtility.ToJson(_NextReward);

                if (json != null)
                {
                    PlayerPrefs.SetString(SaveId, json);
                    return true;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Cannot parse to " + SaveId + " Stack : " + e);
            }
            return false;
        }

        bool Load()
        {
            if (PlayerPrefs.HasKey(SaveId))
            {
                var lastTimeloaded = PlayerPrefs.GetString(SaveId);

                try
                {
                    _NextReward = JsonUtility.FromJson<SerializableDateTime>(lastTimeloaded);
                    return true;
                }
                catch (Exception e)
                {
                    Debug.LogError("Cannot parse from " + SaveId + " Stack : " + e);
                }
            }
            return false;
        }

        public void Update()
        {
            // m_lastTime starts at 0, so with _CheckEvery of 30 seconds the first check runs once
            // Time.time reaches 30. A zero interval checks every frame.
            if (Time.time - m_lastTime >= _CheckEvery.TotalSeconds)
            {
                m_lastTime = Time.time;
                Check();
            }
        }
    }

    public class TimedDelegateComponent : TimedComponent
    {
        /// <summary>
        /// Starts with an empty handler so Invoke works when nobody has subscribed.
        /// </summary>
        public event Action OnTimerExpired = () => { };

        public override void TriggerExpire()
        {
            OnTimerExpired.Invoke();
        }
    }

    public class TimedUnityEventComponent : TimedComponent
    {
        public UnityEvent OnTimeExpire;

        public override void TriggerExpire()
        {
            OnTimeExpire.Invoke();
        }
    }
}
