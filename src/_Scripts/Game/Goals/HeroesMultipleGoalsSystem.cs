/*
 * Goal system for HeroesGoal assets that activates once the arena rank exceeds 0, like the daily
 * manager, then refreshes goals from Update about once per second of game time. It also maps a
 * goal's rewards to reward type counts through the chest config.
 */
using System;
using System.Collections.Generic;
using _Scripts.Events;
using _Scripts.Game.Progress;
using _Scripts.Rewards;
using _Scripts.Rewards.RewardServices;
using Nordedor.Framework.Goals;
using Nordedor.Framework.MetaRewards;
using Nordedor.Framework.MetaRewards.Scripts;
using NordeDor.Framework.MetaRewards.Scripts;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScriptableAssets;
using Nordedor.Framework.Stores.Models;
using Nordedor.Framework.Stores.Services;
using UnityEngine;
using Zenject;

namespace _Scripts.Game.Goals
{
    public class HeroesMultipleGoalsSystem : MultipleGoalSystem<HeroesGoal>
    {

        [Inject] private IScreenManager screenManager;
        [Inject] private BattleProgress progress;
        public ChestRewardsConfig ChestRewards;
        public PlayerMovedArenaRankEvent ArenaMovedEvent;
        
        private void Start()
        {
            BattleProgress.OnProgressChanged += ProgressChanged; 
            // The move out of the tutorial arena comes after that battle's progress change.
            ArenaMovedEvent += move => ProgressChanged(this, progress.Progress);

            Active = progress.Progress.ArenaProgres.ArenaRank > 0;
            if (Active)
            {
                Init();
            }
        }

        private void ProgressChanged(object sender, BattleProgressState e)
        {
            if (!Active)
            {
                Active = progress.Progress.ArenaProgres.ArenaRank > 0;
                if (Active)
                {
                    Init();
                }
            }
        }

        public List<RewardTypeCount> GetGoalPosibleRewards(HeroesGoal goal)
        {
            return ChestRewards.GetRewardTypeCount(goal.Rewards);
        }

        /// <summary>
        /// The next whole-second Time.time mark at which UpdateGoals may run; it starts at 1, so
        /// nothing runs during the first second.
        /// </summary>
        private int nextUpdate=1;

        // Update is called once per frame
        void Update()
        {
            // Example: a frame at 3.7s runs UpdateGoals and sets 4, so frames up to 3.99s skip.
            // After a long frame to 6.2s it runs once and sets 7, so missed seconds are not
            // replayed.
            if (Time.time >= nextUpdate) {
                // Change the next update (current second+1)
                nextUpdate=Mathf.FloorToInt(Time.time)+1;
                UpdateEverySecond();
            }
        }

        void UpdateEverySecond()
        {
            UpdateGoals();
        }
    }
}
