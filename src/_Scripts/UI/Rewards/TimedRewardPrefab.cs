/*
 * Shows one timed reward portion. Setup binds it to the portion's countdown and expiry events,
 * after unbinding any earlier portion. Refresh then derives the label, lock icon, overlay and
 * claim button from the Claimed, Expired and Active flags. Clicks are only forwarded, with the
 * portion, through OnClick. Between refreshes, timer ticks rewrite the label with the remaining
 * time and expiry sets it to "Claim".
 */
using System;
using _Scripts.Rewards;
using _Scripts.Rewards.TimedRewards;
using Nordedor.Framework.Components;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Helpers;
using Nordedor.Framework.ScriptableAssets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.Rewards
{
    public class TimedRewardPrefab : MonoBehaviour
    {
        public ProgressStateBasedGraphic ProgressIcon;
        
        public Image RewardIcon;
        public Image LockImage;
        public TextMeshProUGUI Text;
        public Transform InTimeOverlay;
        public TimedRewardPortion RewardPortion;
        public event EventHandler<TimedRewardPortion> OnClick;
        public Button ClaimButton;

        public void Setup(TimedRewardPortion portion, HeroesRewardChest rewards)
        {
            // Must run before RewardPortion is replaced; otherwise the old portion keeps calling
            // this view's handlers.
            ClearPortions();
            RewardPortion = portion;
            RewardPortion.OnUpdateRemaining += UpdateTimer;
            RewardPortion.OnRewardExpired += PortionExpired;
            // Refresh reads RewardPortion, so it has to be called after the assignment.
            Refresh();
        }

        private void ClearPortions()
        {
            if (RewardPortion != null)
            {
                RewardPortion.OnUpdateRemaining -= UpdateTimer;
                RewardPortion.OnRewardExpired -= PortionExpired;
            }
        }

        private void OnDestroy()
        {
            // Unbinds so a destroyed view is not called by a portion that outlives it.
            ClearPortions();
        }

        private void PortionExpired(object sender, TimedRewardPortion e)
        {
            Text.text = "Claim";
        }

        private void UpdateTimer(object sender, TimeSpan e)
        {
            
            Text.text = DateTimeHelper.FormatTimeIntervalCountdown(e);
        }

        public void Refresh()
        {
            RewardIcon.sprite = RewardPortion.Reward.Chest.Type.Icon;
            if (RewardPortion.Claimed)
            {
                LockImage.sprite = ProgressIcon.GetGraphic(Assets.Nordedor.Framework.UnityComponents.Enums.ItemProgressState.Completed);
            }
            
            // Claimed wins over Expired: claimed shows "Finished", unclaimed and expired shows
            // "Claim", anything else shows "Next in line".
            Text.text = RewardPortion.Claimed ? "Finished" : RewardPortion.Expired ? "Claim" : "Next in line";
            // Claimed uses the Completed graphic, active and unclaimed uses Unlocked, and
            // everything else uses Locked.
            LockImage.sprite = RewardPortion.Claimed ? ProgressIcon.GetGraphic(Assets.Nordedor.Framework.UnityComponents.Enums.ItemProgressState.Completed) :
                                    RewardPortion.Active ?
                                        ProgressIcon.GetGraphic(Assets.Nordedor.Framework.UnityComponents.Enums.ItemProgressState.Unlocked) :
                                          ProgressIcon.GetGraphic(Assets.Nordedor.Framework.UnityComponents.Enums.ItemProgressState.Locked);
            // The in-time overlay covers every portion that is not active.
            InTimeOverlay.gameObject.SetActive(!RewardPortion.Active);
            // The claim button shows only when the portion is active and expired, whether or not
            // it was claimed.
            if (RewardPortion.Active && RewardPortion.Expired)
            {
                ClaimButton.gameObject.Activate();
            }
            else
            {
                ClaimButton.gameObject.Deactivate();
            }
        }

        public void Click()
        {
            // Claim rules are left to the subscriber, which receives the portion.
            OnClick?.Invoke(this,RewardPortion);
        }
    }
}
