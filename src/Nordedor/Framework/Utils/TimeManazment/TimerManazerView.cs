/*
 * MonoBehaviour that copies TimeManager's expired, running and first-time-expired timers into
 * public lists, refilled at Start and on each SignalRefresh.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Nordedor.Framework.Utils.TimeManazment
{
    internal class TimerManazerView : MonoBehaviour
    {
        public List<TimerInfoVO> ExpiredItems;
        public List<TimerInfoVO> RunningItems;
        public List<TimerInfoVO> FirstTimeExpiredRequest;

        void Start()
        {
            // TimeManager.Instance throws unless Init ran before Start; this listener is never
            // removed here.
            TimeManager.Instance.SignalRefresh.AddListener(this.RefreshView);
            RefreshView();
        }

        void RefreshView()
        {
            this.ExpiredItems = TimeManager.Instance.GetExpiredIds();
            this.RunningItems = TimeManager.Instance.GetRunningIds();
            this.FirstTimeExpiredRequest= TimeManager.Instance.GetViewFirstTimeExpiredRequest();
        }
    }
}
