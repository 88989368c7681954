/*
 * Lists the timed reward portions of the manager, one view each, and shows the refresh countdown.
 * Start subscribes to the manager's timer and portion-start event and builds the views. Refresh
 * updates every view and shows or hides the timer. A click claims the portion through the manager
 * only when it is expired and not yet claimed, raises OnPortionClaim and refreshes again.
 */
using System;
using System.Collections.Generic;
using _Scripts.Rewards;
using _Scripts.Rewards.RewardServices;
using _Scripts.Rewards.TimedRewards;
using Nordedor.Framework.Core.Helpers;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;

namespace _Scripts.UI.Rewards
{
    public class TimedRewardsPanel : MonoBehaviour
    {
        public TextMeshProUGUI RemainingToRefreshRewards;
        public ChestRewardsConfig RewardService;
        public TimedRewardPrefab Prefab;

        public List<TimedRewardPrefab> PortionsUis;
        public TimedRewardsManger timedRewardsManager;

        public event EventHandler<TimedRewardPortion> OnPortionClaim;

        private void Start()
        {
            timedRewardsManager.GetTimer().OnRemainingTimeUpdate += OnRemainingTimeUpdate;
            timedRewardsManager.OnDailyRewardStarted += PortionStarted;
            foreach (var portion in timedRewardsManager.Portions)
            {
                // Created without a parent, then moved under this panel.
                var prefab = Object.Instantiate(Prefab);
                prefab.Setup(portion, portion.Reward);
                prefab.OnClick += PortionUiOnClick;
                prefab.transform.SetParent(transform);
                // SetParent keeps the world transform, so the local scale is set back to one.
                prefab.transform.localScale = Vector3.one;
                PortionsUis.Add(prefab);
            }
        }

        private void PortionStarted(object sender, TimedRewardPortion e)
        {
            Refresh();
        }


        /// <summary>
        /// Unity calls OnEnable before Start on the first enable, so this first Refresh only covers
        /// views already in PortionsUis.
        /// </summary>
        private void OnEnable()
        {
            Refresh();
        }

        private void ShowTimer()
        {
            // Toggles the label's parent, so the whole countdown block shows only while the
            // manager's timer runs.
            RemainingToRefreshRewards.transform.parent.gameObject.SetActive(timedRewardsManager.GetTimer().Running);
        }

        private void OnRemainingTimeUpdate(object sender, TimeSpan e)
        {
            RemainingToRefreshRewards.text = DateTimeHelper.FormatTimeIntervalCountdown(e);
        }

        private void Refresh()
        {
            for (int i = 0; i < PortionsUis.Count; i++)
            {
                PortionsUis[i].Refresh();
            }

            ShowTimer();
        }

        private void PortionUiOnClick(object sender, TimedRewardPortion e)
        {
            // Skips portions that have not expired and portions already claimed.
            if (!e.Expired || e.Claimed)
            {
                return;
            }


            timedRewardsManager.ClaimPortion(e);


            OnPortionClaim?.Invoke(sender, e);
            // Runs after the claim so the views show the updated Claimed state.
            Refresh();
            ShowTimer();
        }
    }
}
