/*
 * Lists the video reward portions of an injected manager and shows its refresh countdown. Start
 * subscribes to the manager's timer and builds one view per portion, with reward counts looked up
 * by RewardId. When the timer expires, every view is set up again from the manager. A click claims
 * unclaimed portions, raises OnPortionClaim and updates the countdown display.
 */
using System;
using System.Collections.Generic;
using _Scripts.Rewards;
using _Scripts.Rewards.RewardServices;
using _Scripts.Rewards.TimedRewards;
using Nordedor.Framework.Core.Helpers;
using TMPro;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace _Scripts.UI.Rewards
{
    public class VideoRewardsPanel : MonoBehaviour
    {
        public TextMeshProUGUI RemainingToRefreshRewards;
        [Inject]
        public VideoRewardPortionManager timedRewardsManager;
        public ChestRewardsConfig RewardService;
        public VideoRewardPrefab Prefab;

        public event EventHandler<RewardPortion> OnPortionClaim;

        public List<VideoRewardPrefab> PortionsUis;
        // Start is called before the first frame update
        void Start()
        {
            timedRewardsManager.GetTimer().OnTimerExpired += OnTimerExpired;
            timedRewardsManager.GetTimer().OnRemainingTimeUpdate += OnRemainingTimeUpdate;

            foreach (var portion in timedRewardsManager.Portions)
            {
                var prefab = Object.Instantiate(Prefab);
                // Reward counts come from the config by the portion's RewardId, not from the
                // portion itself.
                prefab.Setup(portion, RewardService.GetRewardTypeCount(portion.RewardId));
                prefab.OnClick += PortionUiOnClick;
                prefab.transform.SetParent(transform);
                // SetParent keeps the world transform, so the local scale is set back to one.
                prefab.transform.localScale = Vector3.one;
                PortionsUis.Add(prefab);
            }
        }

        void OnEnable()
        {
            // On the first enable this runs before Start, while PortionsUis holds only views that
            // already exist.
            Refresh();
        }

        void ShowTimer()
        {
            // The countdown block shows only while the manager's timer is running.
            RemainingToRefreshRewards.transform.parent.gameObject.SetActive(timedRewardsManager.GetTimer().Running);
        }

        private void OnRemainingTimeUpdate(object sender, TimeSpan e)
        {
            RemainingToRefreshRewards.text = DateTimeHelper.FormatTimeIntervalCountdown(e);
        }

        private void OnTimerExpired(object sender, Nordedor.Framework.Utils.TimeManazment.TimedComponents.ITimedComponent e)
        {
            Refresh();
        }

        void Refresh()
        {
            for (int i = 0; i < PortionsUis.Count; i++)
            {
                // Pairs views and portions by index, so PortionsUis must be in the same order as
                // Portions and no longer than it.
                PortionsUis[i].Setup(timedRewardsManager.Portions[i], RewardService.GetRewardTypeCount(timedRewardsManager.Portions[i].RewardId));
            }

            ShowTimer();
        }

        private void PortionUiOnClick(object sender, RewardPortion e)
        {

            // Already claimed portions are ignored here, although the view has already locked
            // itself.
            if (e.Claimed)
            {
                return;
            }

            timedRewardsManager.ClaimPortion(e);


            OnPortionClaim?.Invoke(sender, e);
            // No Refresh here: the clicked view locks its own overlay, and the other views update
            // on the next timer expiry or enable.
            ShowTimer();
        }
    }
}
