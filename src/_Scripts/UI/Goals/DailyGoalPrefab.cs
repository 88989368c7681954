/*
 * Shows one goal as a fill bar with a reward icon, a reward amount and a claimed marker, and
 * raises OnClaimClick so the owning panel performs the claim. SetGoal stores the goal, and the
 * fill bar base reads it back through GetGoal whenever UpdateGoal or Refresh redraws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Events;
using _Scripts.Game.Goals;
using _Scripts.Screens.Popups;
using TMPro;
using Nordedor.Framework.Components;
using Nordedor.Framework.Goals;
using Nordedor.Framework.MetaRewards;
using Nordedor.Framework.Utils.Common;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.Goals
{
    public class DailyGoalPrefab : GoalFillBar<HeroesGoal>
    {
        public Image RewardIcon;
        public TextMeshProUGUI RewardCountText;

        public Image ClaimedGraphic;
        public event EventHandler<GoalValue<HeroesGoal>> OnClaimClick;
        private GoalValue<HeroesGoal> goal;

        public void SetGoal(GoalValue<HeroesGoal> goal, List<RewardTypeCount> possibleRewards)
        {
            this.goal = goal;
            // The goal's own graphic is used when its override flag is set. Otherwise the first
            // possible reward's type icon is used, so possibleRewards needs at least one entry for
            // First.
            RewardIcon.sprite = goal.Goal.OvverideRewardGraphic
                ? goal.Goal.RewardGraphic
                : possibleRewards.First().Type.Icon;
            // Only the first entry decides between one number and a range. With {min 5, max 5}
            // then {2, 4} it shows "9", the sum of the maxima. With {2, 4} first it shows "7 - 9".
            RewardCountText.text = possibleRewards.First().MaxAmount == possibleRewards.First().MinAmount ?
                possibleRewards.Sum(x => x.MaxAmount).ToString() :
                string.Format("{0} - {1}", possibleRewards.Sum(x => x.MinAmount), possibleRewards.Sum(x => x.MaxAmount));
            UpdateGoal();
        }

        protected override bool IsActive()
        {
            return true;
        }

        public override void Refresh(GoalValue<HeroesGoal> goal)
        {
            // Pushes the current value into the goal before the base refresh draws it.
            goal.Goal.UpdadeGoal(goal.Value);
            base.Refresh(goal);
        }

        protected override string GetGoalCaption(HeroesGoal goal)
        {
            return goal.Name;
        }

        protected override string GetGoalDescription(HeroesGoal goal)
        {
            return goal.Description;
        }

        /// <summary>
        /// The event is raised before the redraw, so a handler that claims the goal is reflected in
        /// this refresh.
        /// </summary>
        protected override void Claim()
        {
            OnClaimClick?.Invoke(this, goal);
            Refresh(goal);
        }

        protected override void SetClaimLable(GoalValue<HeroesGoal> goal)
        {
            base.SetClaimLable(goal);
            // The claimed graphic is visible exactly when the goal value is claimed.
            ClaimedGraphic.gameObject.SetActive(goal.Value.IsClaimed);
        }

        protected override GoalValue<HeroesGoal> GetGoal()
        {
            return goal;
        }
    }
}
