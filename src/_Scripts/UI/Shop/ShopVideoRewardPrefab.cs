/*
 * Shows one timed video reward in the shop: its caption, an icon, an optional amount range and a
 * countdown. SetPortion binds the widget to a portion and subscribes to its remaining-time and
 * expiry events. Those events update the countdown and the Watched marker, and OnDestroy or the
 * next SetPortion unsubscribes them. A click raises OnPortionClaim only when the portion has
 * expired.
 */
using System;
using _Scripts.Rewards;
using _Scripts.Rewards.TimedRewards;
using _Scripts.Rewards.Utils;
using GameAnalyticsSDK;
using Nordedor.Framework.Components;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Helpers;
using Nordedor.Framework.MetaRewards;
using Nordedor.Framework.MetaRewards.RewardChest;
using Nordedor.Framework.Utils.TimeManazment;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ButtonOnClick = Nordedor.Framework.Components.ButtonOnClick;

namespace _Scripts.UI.Shop
{
    public class ShopVideoRewardPrefab : MonoBehaviour
    {
        public Image IconImage;
        public TextMeshProUGUI Caption;
        public TextMeshProUGUI Remainig;
        public TextMeshProUGUI RewarAmountCount;
        public Transform Watched;

        public bool ShowRewardAmount;
        /// <summary>
        /// SetPortion must set this before Click or Refresh, which read it without a null check.
        /// </summary>
        private VideoRewardWithDelayPortion portion;

        public event EventHandler<VideoRewardWithDelayPortion> OnPortionClaim;


        public void SetPortion(VideoRewardWithDelayPortion portion, RewardChest reward, string caption, RewardTypeCount specReward = null)
        {
            ClearPortion();
            this.portion = portion;
            // Handlers of a previous portion are removed before the new ones are added.
            portion.OnUpdateRemaining += PortionOnOnUpdateRemaining;
            portion.OnPortionExpired += PortionOnOnPortionExpired;
            Caption.text = caption;
            // The specific reward's icon and amounts are shown only when the inspector flag is on
            // and a reward is passed. Otherwise the chest type's icon is used and the count is
            // hidden.
            if (ShowRewardAmount && specReward != null)
            {
                IconImage.sprite = specReward.Type.Icon;
                RewarAmountCount.gameObject.Activate();
                // Equal bounds show one number, for example 5; otherwise a range such as "2 - 10"
                // is shown.
                RewarAmountCount.text =
                    specReward.MaxAmount == specReward.MinAmount ? $"{specReward.MaxAmount}" :
                    $"{specReward.MinAmount} - {specReward.MaxAmount}";

            }
            else
            {
                IconImage.sprite = reward.Type.Icon;
                RewarAmountCount.gameObject.Deactivate();

            }
            SetExpired(portion.Expired);
        }

        public void Refresh()
        {
            SetExpired(portion.Expired);
        }

        private void OnDestroy()
        {
            ClearPortion();
        }

        /// <summary>
        /// Unhooks the current portion's timer events; nothing is hooked before the first SetPortion.
        /// </summary>
        private void ClearPortion()
        {
            if (portion != null)
            {
                portion.OnUpdateRemaining -= PortionOnOnUpdateRemaining;
                portion.OnPortionExpired -= PortionOnOnPortionExpired;
            }
        }

        public void Click()
        {
            // Only an expired portion is passed on to listeners; otherwise the click does nothing.
            if (portion.Expired)
            {
                OnPortionClaim?.Invoke(this, portion);
            }
        }

        private void SetExpired(bool expired)
        {
            // The Watched marker shows while the portion has not expired and hides once it has.
            if (expired)
            {
                Watched.gameObject.Deactivate();
            }
            else
            {
                Watched.gameObject.Activate();
            }
        }

        private void PortionOnOnPortionExpired(object sender, VideoRewardWithDelayPortion e)
        {
            SetExpired(e.Expired);
        }

        private void PortionOnOnUpdateRemaining(object sender, TimeSpan e)
        {
            // Each remaining-time update from the portion rewrites the countdown text.
            Remainig.text = DateTimeHelper.FormatTimeIntervalCountdown(e);
        }
    }
}
