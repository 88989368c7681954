/*
 * A mana bar for one hero that follows at most one HeroManaTimer. It shows the countdown to the
 * next heal and the refill cost, and raises OnManaFillClick with the followed timer when the fill
 * button is pressed. SetHero stores the hero and then reconciles the given timer with the one
 * already followed, keeping, swapping or dropping the subscription to its update and full events.
 * Timer updates redraw the count and cost when mana was gained, and always refresh the countdown
 * text. A full-mana event hides the countdown and the button; for the followed timer it also
 * unsubscribes and zeroes the cost. Disabling the object drops the subscription.
 */
using System;
using _Scripts.Players;
using _Scripts.Timers;
using TMPro;
using Nordedor.Framework.Components;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Helpers;
using Nordedor.Framework.Utils.Common;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.Mana
{
    public class HeroManaDetail : FillBar<TexMeshAdditionAnimationScript>
    {
        public TextMeshProUGUI RefilTimer;
        public TextMeshProUGUI RefillCostText;

        public Button FillManaButton;
        public bool AutoShowButton;

        private HeroManaTimer timer;
        private IPlayerHero hero;
        public event EventHandler<HeroManaTimer> OnManaFillClick;

        public void SetHero(IPlayerHero hero, HeroManaTimer manaTimer = null)
        {
            this.hero = hero;
            SetupMana(manaTimer);
        }

        public void UpdateCountAndCost(int cost)
        {
            UpdateCount();
            RefillCostText.text = cost.ToString();
        }

        private void OnDisable()
        {
            if (timer != null)
            {
                ClearTimer(timer);
            }
        }

        public void FIllClick()
        {
            OnManaFillClick?.Invoke(this, timer);
        }

        /// <summary>
        /// While mana is below max, the button's visibility is flipped and the bar is redrawn. At
        /// full mana the button is forced hidden.
        /// </summary>
        public void ToggleFillButton()
        {
            if (hero.CurrentMana != hero.MaxMana)
            {
                FillManaButton.gameObject.SetActive(!FillManaButton.gameObject.activeSelf);
                UpdateCount();
                return;
            }

            FillManaButton.gameObject.Deactivate();

        }

        private void UpdateCount(bool animate = true)
        {
            // The last argument is the gain to animate: current mana minus the shown Value. For
            // example, 7 current with 5 shown animates +2.
            SetFill(hero.CurrentMana, hero.MaxMana, animate, hero.CurrentMana - Value);
            // With AutoShowButton, the button is visible exactly when mana is below max. The
            // countdown label follows the same rule.
            if (AutoShowButton)
            {
                FillManaButton.gameObject.SetActive(hero.CurrentMana != hero.MaxMana);
            }
            RefilTimer.gameObject.SetActive(hero.CurrentMana != hero.MaxMana);
        }

        /// <summary>
        /// Handles six cases. If there is no timer on either side, it returns. A null argument with
        /// a followed timer for this hero keeps that timer, and one for another hero drops it. A
        /// new timer with none followed is subscribed, the same timer is kept, and a different
        /// timer replaces the old one.
        /// </summary>
        private void SetupMana(HeroManaTimer manaTimer)
        {
            if (manaTimer == null && timer == null)
            {
                return;
            }

            if (manaTimer == null && timer.PlayerToFillMana == hero)
            {
                return;
            }

            if (manaTimer == null && timer.PlayerToFillMana != hero)
            {
                ClearTimer(timer);
                return;
            }

            if (manaTimer != null && timer == null)
            {
                SetManaTimer(manaTimer);
                return;
            }

            if (manaTimer != null && manaTimer == timer)
            {
                return;
            }

            if (manaTimer != null && manaTimer != timer)
            {
                ClearTimer(timer);

                SetManaTimer(manaTimer);
                return;
            }
        }

        private void SetManaTimer(HeroManaTimer manaTimer)
        {
            timer = manaTimer;
            timer.OnTimerUpdate += ManaTimerUpdate;
            timer.OnManaFull += ManaFilled;
        }

        private void ClearTimer(HeroManaTimer manaTimer)
        {
            manaTimer.OnTimerUpdate -= ManaTimerUpdate;
            manaTimer.OnManaFull -= ManaFilled;
            RefilTimer.gameObject.Deactivate();
            // Clearing the field here keeps OnDisable from unsubscribing the same timer again.
            timer = null;
        }

        private void ManaTimerUpdate(object sender, ManaTimerUpdateParams e)
        {
            // The count and cost are redrawn only when mana was actually added. The countdown
            // updates on every tick.
            if (e.ManaAmount > 0)
            {
                UpdateCountAndCost(((HeroManaTimer)sender).FillCost);
            }

            RefilTimer.gameObject.Activate();
            RefilTimer.text = DateTimeHelper.FormatTimeIntervalCountdown(e.RemainingToNextHeal);
        }

        private void ManaFilled(object sender, IPlayerHero e)
        {
            var countedTimer = (HeroManaTimer)sender;
            RefilTimer.gameObject.Deactivate();
            FillManaButton.gameObject.Deactivate();

            // A full event from a timer this view no longer follows only hides the label and the
            // button.
            if (countedTimer == timer)
            {
                ClearTimer(timer);
                timer = null;
                UpdateCountAndCost(0);
            }
        }
    }
}
