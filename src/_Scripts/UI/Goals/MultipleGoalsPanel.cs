/*
 * A goals panel backed by the injected multiple goals system. It lists the system's active goals
 * and shows a countdown, or "Quests full" when no active goal has been claimed. Claims go straight
 * to the system, and then every view is refreshed and OnGoalClaim is raised. The timer events are
 * wired in Start and removed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Events;
using _Scripts.Game;
using _Scripts.Game.Goals;
using _Scripts.Screens.Popups;
using _Scripts.UI.Mana;
using TMPro;
using Nordedor.Framework.Components.Panels;
using Nordedor.Framework.Core.Helpers;
using Nordedor.Framework.Components;
using Nordedor.Framework.Goals;
using Nordedor.Framework.GameEvents.Listeners;
using Nordedor.Framework.GameEvents.ScriptableObjects;
using Nordedor.Framework.Utils.Common;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;
using UnityEngine;
using Zenject;

namespace _Scripts.UI.Goals
{
    public class MultipleGoalsPanel : GoalsPanel
    {
        public TextMeshProUGUI RemainingTime;
        [Inject]
        private HeroesMultipleGoalsSystem multipleGoals;

        protected override void Start()
        {
            multipleGoals.GetTimer().OnRemainingTimeUpdate += UpdateReaminingTime;
            multipleGoals.GetTimer().OnTimerExpired += TimerExpired;
            base.Start();
            
            // After base Start builds the views, the label is empty if any goal is claimed and
            // "Quests full" otherwise. The next countdown tick overwrites it.
            RemainingTime.text = multipleGoals.ActiveGoals.Any(x => x.Value.IsClaimed) ? string.Empty : "Quests full";
        }

        protected override List<GoalValue<HeroesGoal>> GetGoals()
        {
            return multipleGoals.ActiveGoals;
        }

        protected override GoalValue<HeroesGoal> GetGoal(int index)
        {
            // Looks up by index through GetActive rather than by indexing ActiveGoals directly.
            return multipleGoals.GetActive(index);
        }

        protected override bool IsClaimed(GoalValue<HeroesGoal> goal)
        {
            return goal.Value.IsClaimed;
        }

        protected override void ClaimGoal(object sender, GoalValue<HeroesGoal> e)
        {
            // This path tests no claimed state before claiming. Refresh redraws every view before
            // listeners hear of the claim.
            multipleGoals.ClaimGoal(e);
            Refresh();
            base.ClaimGoal(sender, e);
        }

        private void TimerExpired(object sender, ITimedComponent e)
        {
            // The label is recomputed after the refresh so it reflects the goals as they stand
            // after expiry.
            Refresh();
            RemainingTime.text = multipleGoals.ActiveGoals.Any(x => x.Value.IsClaimed) ? string.Empty : "Quests full";
        }

        private void UpdateReaminingTime(object sender, TimeSpan e)
        {
            RemainingTime.text = DateTimeHelper.FormatTimeIntervalCountdown(e);
        }

        private void OnDestroy()
        {
            multipleGoals.GetTimer().OnRemainingTimeUpdate -= UpdateReaminingTime;
            multipleGoals.GetTimer().OnTimerExpired -= TimerExpired;
        }

    }
}
