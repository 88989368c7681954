/*
 * A base panel that creates one DailyGoalPrefab per goal under its own transform, gives each view
 * its reward counts from RewardService, and relays claim clicks as OnGoalClaim. Subclasses supply
 * the goal list, the indexed lookup and the claim check. Refresh re-sets the existing views by
 * index, so the goal count must not exceed the number of views created in Start.
 */
using System;
using System.Collections.Generic;
using _Scripts.Game.Goals;
using _Scripts.Rewards.RewardServices;
using Nordedor.Framework.Goals;
using Nordedor.Framework.MetaRewards.RewardProvider;
using Nordedor.Framework.MetaRewards.Rewards;
using Nordedor.Framework.Utils.Common;
using UnityEngine;
using EventHandler = System.EventHandler;

namespace _Scripts.UI.Goals
{
    public abstract class GoalsPanel : MonoBehaviour
    {
        public DailyGoalPrefab GoalPrefab;
        public ChestRewardsConfig RewardService;

        private List<DailyGoalPrefab> Goals = new List<DailyGoalPrefab>();
        public event EventHandler<GoalValue<HeroesGoal>> OnGoalClaim;
        protected abstract List<GoalValue<HeroesGoal>> GetGoals();

        protected virtual void Start()
        {
            CreateGoals();
        }

        private void CreateGoals()
        {
            // GetGoals is evaluated again on every iteration.
            for (int i = 0; i < GetGoals().Count; i++)
            {
                var goal = GetGoal(i);
                var prefab = Instantiate(GoalPrefab, transform);
                prefab.SetGoal(goal, RewardService.GetRewardTypeCount(goal.Goal.Rewards));
                prefab.OnClaimClick += ClaimGoal;
                Goals.Add(prefab);
            }
        }

        protected abstract GoalValue<HeroesGoal> GetGoal(int index);

        protected abstract bool IsClaimed(GoalValue<HeroesGoal> goal);

        /// <summary>
        /// Subclasses override this to claim first, then call it to notify listeners.
        /// </summary>
        protected virtual void ClaimGoal(object sender, GoalValue<HeroesGoal> e)
        {
            OnGoalClaim?.Invoke(this, e);
        }

        public void Refresh()
        {
            for (int i = 0; i < GetGoals().Count; i++)
            {
                Goals[i].SetGoal(GetGoal(i),
                    RewardService.GetRewardTypeCount(GetGoal(i).Goal.Rewards));
            }
        }
    }
}
