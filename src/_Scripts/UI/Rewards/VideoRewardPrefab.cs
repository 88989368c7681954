/*
 * Shows one video reward portion with its reward list and a locked overlay. Setup shows the
 * overlay for claimed portions, Reset hides it and Click locks the view after forwarding the
 * stored portion.
 */
using System;
using System.Collections.Generic;
using _Scripts.Rewards.TimedRewards;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Logging;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.Rewards
{
    public class VideoRewardPrefab : MonoBehaviour
    {
        public Image RewardIcon;
        public TextMeshProUGUI Text;
        public Image VideoIcon;
        public Transform LockedOverlay;
        public RewardTypeCountPanel Rewards;
        bool watched = false;
        public event EventHandler<RewardPortion> OnClick;
        private RewardPortion poerion;

        public void Setup(RewardPortion portion, List<Nordedor.Framework.MetaRewards.RewardTypeCount> rewards)
        {
            poerion = portion;
            LockedOverlay.gameObject.SetActive(portion.Claimed);
            Rewards.Create(rewards);
        }

        /// <summary>
        /// Unity also calls a method with this name in the editor when the component is reset.
        /// </summary>
        public void Reset()
        {
            LockedOverlay.gameObject.Deactivate();
        }

        public void Click()
        {
            Log.Debug("Wathed...");

            watched = true;
            // The overlay is shown after the event whatever the subscriber does with the portion.
            OnClick?.Invoke(this, poerion);

            LockedOverlay.gameObject.Activate();
        }
    }
}
