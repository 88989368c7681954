/*
 * Goal system for HeroesGoal assets. It turns a completed goal's reward definitions into concrete
 * chest rewards and shows them in a popup. While active, it re-checks the active goal about once
 * per second from Update.
 */
using System.Collections.Generic;
using _Scripts.Game.Goals;
using _Scripts.Rewards.RewardServices;
using _Scripts.Screens.Popups;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Goals;
using Nordedor.Framework.Goals.Views;
using Nordedor.Framework.MetaRewards;
using Nordedor.Framework.MetaRewards.Amounts;
using Nordedor.Framework.MetaRewards.RewardDrawing;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using UnityEngine;
using Zenject;

namespace _Scripts.Game
{
    public class HeroesGoalSystem : MonoGoalSystem<HeroesGoal>
    {
        public ChestRewardsConfig ChestRewards;
        [Inject] private IScreenManager screenManager;

        private int nextUpdate = 1;

        private void Awake()
        {
            base.Awake();
            // Runs after base.Awake, so this is the value in force once setup ends.
            Encrypt = false;
        }

        public override void ProcessGoalRewards(GoalValue<HeroesGoal> goal)
        {
            List<RewardAmount> rewards = ChestRewards.GetRewards(goal.Goal.Rewards);
            // The rewards list is computed now and captured by the callback, which opens the popup
            // 0.2 seconds later through Execute.
            this.Execute(
                () => {screenManager.ShowScreen<ChestRewardPopup>().WithParams(rewards, goal.Goal.CanDoubleRewards, goal.Goal.name);},
                0.2f);
        }

        public List<RewardTypeCount> GetGoalPosiibleRewards(HeroesGoal goal)
        {
            return ChestRewards.GetRewardTypeCount(goal.Rewards);
        }
        
        // Update is called once per frame
        void Update()
        {
            if (Active && Time.time >= nextUpdate)
            {
                // Rounds down, then adds one. At Time.time 3.4 the next check is at 4, which keeps
                // checks on whole seconds.
                nextUpdate = Mathf.FloorToInt(Time.time) + 1;
                UpdateEverySecond();
            }
        }

        void UpdateEverySecond()
        {
            GetActiveGoal();
        }
    }
}
