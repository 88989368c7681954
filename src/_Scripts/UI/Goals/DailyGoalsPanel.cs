/*
 * A goals panel backed by the injected daily goal manager. It lists the manager's active goals,
 * shows the countdown to the next reset, and re-sets every goal view when the timer expires. The
 * timer handlers are attached in Start before base Start creates the views, and they are detached
 * in OnDestroy.
 */
using System;
using System.Collections.Generic;
using _Scripts.Events;
using _Scripts.Game.Goals;
using _Scripts.Screens.Popups;
using TMPro;
using Nordedor.Framework.Components;
using Nordedor.Framework.Core.Helpers;
using Nordedor.Framework.Goals;
using Nordedor.Framework.MetaRewards.RewardProvider;
using Nordedor.Framework.Utils.Common;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;
using UnityEngine;
using Zenject;
using EventHandler = System.EventHandler;

namespace _Scripts.UI.Goals
{
    public class DailyGoalsPanel : GoalsPanel
    {
        public TextMeshProUGUI RemainingTime;
        [Inject]
        private HeroesDailyGoalManager dailyGoals;

        protected override void Start()
        {
            dailyGoals.GetTimer().OnRemainingTimeUpdate += UpdateReaminingTime;
            dailyGoals.GetTimer().OnTimerExpired += TimerExpired;
            base.Start();

        }

        private void OnDestroy()
        {
            dailyGoals.GetTimer().OnRemainingTimeUpdate -= UpdateReaminingTime;
            dailyGoals.GetTimer().OnTimerExpired -= TimerExpired;
        }

        protected override List<GoalValue<HeroesGoal>> GetGoals()
        {
            return dailyGoals.ActiveGoals;
        }

        protected override GoalValue<HeroesGoal> GetGoal(int index)
        {
            // Indexes the same ActiveGoals list that GetGoals returns, so the count and the
            // indices agree.
            return dailyGoals.ActiveGoals[index];
        }

        protected override bool IsClaimed(GoalValue<HeroesGoal> goal)
        {
            return dailyGoals.IsClaimed(goal);
        }

        /// <summary>
        /// Skips a goal that is already claimed or that the manager refuses to claim. Only a
        /// successful claim redraws the view and then raises OnGoalClaim through the base.
        /// </summary>
        protected override void ClaimGoal(object sender, GoalValue<HeroesGoal> e)
        {
            if (dailyGoals.IsClaimed(e))
            {
                return;
            }

            if (!dailyGoals.ClaimGoal(e))
            {
                return;
            }
            ((DailyGoalPrefab)sender).Refresh(e);
            base.ClaimGoal(sender, e);
        }

        private void TimerExpired(object sender, ITimedComponent e)
        {
            // Refresh re-sets the existing views by index rather than creating new ones.
            Refresh();
        }

        private void UpdateReaminingTime(object sender, TimeSpan e)
        {
            RemainingTime.text = DateTimeHelper.FormatTimeIntervalCountdown(e);
        }
    }
}
