/*
 * Drives a chest progress bar that fills with collected items and then offers a claim. Counts
 * arrive through AddCount, sometimes after flying icons reach the filler icon. Each change is
 * clamped to ValueToFill, and CheckFill toggles the claim button. Claim raises OnClaimClicked and
 * starts a persisted lock timer of LockInterval. While that timer runs, the bar shows a countdown,
 * ignores new counts and reports Filled. When the timer expires, the bar resets to empty and
 * raises OnExpired.
 */
using System;
using DG.Tweening;
using GameAnalyticsSDK;
using _Scripts.AnalyticsEvents;
using _Scripts.Cards;
using _Scripts.Consumables;
using _Scripts.Game;
using _Scripts.Heroes;
using _Scripts.Spells;
using _Scripts.UI.Notifications;
using Nordedor.Framework.Components;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Helpers;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.Core.Serialization;
using Nordedor.Framework.MetaRewards;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Log = Nordedor.Framework.Core.Logging.Log;

namespace _Scripts.UI.Rewards
{
    public class ChestFillBar : FillBar<TexMeshAdditionAnimationScript>
    {
        public Button ClaimButton;
        public Image IconImage;
        public Image FillerIconImage;
        public Sprite FillerIcon;
        public SerializableTimeSpan LockInterval;

        public int ValueToFill;

        private bool calimed;

        private TimedComponent myTimer = new TimedComponent();

        /// <summary>
        /// This is also true while the lock timer runs, so a claimed chest keeps reporting Filled
        /// until expiry resets it.
        /// </summary>
        public bool Filled => Value >= ValueToFill || myTimer.Running;

        public event EventHandler<Sprite> OnClaimClicked;
        public event EventHandler OnClicked;
        public event EventHandler OnExpired;
        public event EventHandler OnChestFilled;

        [Inject]
        private LocalNotificationService localNotifications;

        private void Awake()
        {
            // Set in Awake, before the chest's Start calls Setup. The id is built from the object
            // name, so two bars with the same name share one timer state.
            myTimer.SetId("KillerChestTimer" + name);
            myTimer.OnTimerExpired += MyTimerExpired;
            myTimer.OnRemainingTimeUpdate += OnRemainingTimeUpdate;
            myTimer.Initialize();
            // A timer already running after Initialize means the chest is in its lock period, so
            // the bar starts empty.
            if (myTimer.Running)
            {
                SetFill(0, ValueToFill);
            }
        }

        private void OnRemainingTimeUpdate(object sender, TimeSpan e)
        {
            OwerideLabel(DateTimeHelper.FormatTimeIntervalCountdown(e));
            
        }

        private void MyTimerExpired(object sender, ITimedComponent e)
        {
            // Expiry empties the bar and clears the claimed flag before listeners hear OnExpired.
            Reset();
            OnExpired?.Invoke(this, new EventArgs());
        }


        public void Setup(Sprite chestIcon, int value)
        {
            IconImage.sprite = chestIcon;
            FillerIconImage.sprite = FillerIcon;
            
            // Stored progress is applied only when the timer has an id and is not locked;
            // otherwise the bar keeps its empty state from Awake.
            if (!string.IsNullOrEmpty(myTimer.Identification) && !myTimer.Running)
            {
                SetFill(value, ValueToFill);
            }
            CheckFill();
            
        }

        public void Reset()
        {
            SetFill(0, ValueToFill);
            ClaimButton.gameObject.SetActive(false);
            calimed = false;
        }

        public void AddCount(int count, Transform animateFrom)
        {
            // Counts collected during the lock period are dropped.
            if (myTimer.Running)
            {
                return;
            }

            if (animateFrom != null)
            {
                // The count is added, animated, only in the completion callback. AddCount(count,
                // true) binds to the private bool overload, not back to this one.
                RewardHelper.SpawnRewardsGraphics(animateFrom.parent.transform,
                    count,
                    animateFrom.position,
                    FillerIconImage.transform.position,
                    FillerIcon,
                    () => { AddCount(count, true); }, 0.55f
                );
            }
            else
            {
                AddCount(count, false);
            }
        }

        private void AddCount(int count, bool animate)
        {
            // Example: Value 8, count 5, ValueToFill 10 gives Mathf.Clamp(13, 0, 10) = 10, so the
            // bar tops out and CheckFill shows Claim.
            SetFill(Mathf.Clamp(Value + count, 0, ValueToFill), ValueToFill, animate, count);
            CheckFill();
        }

        private void CheckFill()
        {
            // OnChestFilled is raised on every call that finds the bar full, including from Setup,
            // not only on the change to full.
            if (Value >= ValueToFill)
            {
                OwerideLabel("Claim");
                ClaimButton.gameObject.SetActive(true);
                OnChestFilled?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                ClaimButton.gameObject.SetActive(false);
            }
        }

        public void Click()
        {
            OnClicked?.Invoke(this, new EventArgs());
        }

        public void Claim()
        {
            // The calimed flag blocks a second claim, and the running timer blocks any claim
            // during the lock. Each rejected claim is reported as a plain click.
            if (Value >= ValueToFill && !calimed && !myTimer.Running)
            {
                OnClaimClicked?.Invoke(this, FillerIcon);
                myTimer.AddTimer(LockInterval.TimeSpan);
                localNotifications.RegisterNotification(1862, myTimer);
                ClaimButton.gameObject.SetActive(false);
                calimed = true;
            }
            else
            {
                OnClicked?.Invoke(this, new EventArgs());
            }
        }


    }
}
