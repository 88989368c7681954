/*
 * A fill bar for the single active goal of the static HeroesGoal goal system, which hides itself
 * when the system reports no active state. Init subscribes to goal completion so the bar redraws,
 * and sets the reward icon from the active goal's first possible reward. Claim advances the system
 * to the next goal and refreshes that icon. The goal lookup and caption both go through
 * MonoGoalSystem static members.
 */
using System.Linq;
using _Scripts.Events;
using _Scripts.Game;
using _Scripts.Game.Goals;
using Nordedor.Framework.Goals;
using Nordedor.Framework.MetaRewards;
using UnityEngine;
using UnityEngine.UI;
using EventHandler = System.EventHandler;

namespace _Scripts.UI.Goals
{
    public class HeroesGoalFillBar : GoalFillBar<HeroesGoal>
    {
        public Image RewardIcon;

        /// <summary>
        /// Sets its own active state before base OnEnable runs, switching the object off when the
        /// system is inactive.
        /// </summary>
        protected override void OnEnable()
        {
            this.gameObject.SetActive(IsActive());
            base.OnEnable();
        }


        protected override bool IsActive()
        {
            return MonoGoalSystem<HeroesGoal>.IsActive();
        }

        protected override void Init()
        {
            MonoGoalSystem<HeroesGoal>.Instance.OnGoalCompelted += GloatCompleted;
            RewardIcon.sprite = GetRewardGraphic().Type.Icon;
        }

        /// <summary>
        /// Casts the system instance to HeroesGoalSystem to reach the possible rewards. First needs
        /// the active goal to have at least one reward.
        /// </summary>
        private static RewardTypeCount GetRewardGraphic()
        {
            return ((HeroesGoalSystem)MonoGoalSystem<HeroesGoal>.Instance).GetGoalPosiibleRewards(
                    MonoGoalSystem<HeroesGoal>.GetActiveGoal().Goal)
                .First();
        }

        private void GloatCompleted(object sender, GoalValue<HeroesGoal> e)
        {
            UpdateGoal();
        }

        protected override string GetGoalCaption(HeroesGoal goal)
        {
            return MonoGoalSystem<HeroesGoal>.GetGoalCaption(goal);
        }

        protected override string GetGoalDescription(HeroesGoal goal)
        {
            return MonoGoalSystem<HeroesGoal>.GetGoalCaption(goal);
        }

        protected override GoalValue<HeroesGoal> GetGoal()
        {
            return MonoGoalSystem<HeroesGoal>.GetActiveGoal();
        }

        protected override void Claim()
        {

            // The goal is fetched before advancing, so the system processes the goal that was just
            // completed.
            GoalValue<HeroesGoal> goal = MonoGoalSystem<HeroesGoal>.GetActiveGoal();
            MonoGoalSystem<HeroesGoal>.Instance.ProcessNextGoal(goal);
            RewardIcon.sprite = GetRewardGraphic().Type.Icon;
        }
    }
}
