/*
 * Persistent battle statistics. LogResult and LogChest update the counters and raise the static
 * OnProgressChanged, which the goal managers listen to. The state is loaded in Awake and saved in
 * OnApplicationQuit; the logging methods themselves do not save.
 */
using System;
using Nordedor.Framework.Core.Persistence;

namespace _Scripts.Game.Progress
{
    public class BattleProgress : PersistentMonoBehaviour<BattleProgressState>
    {
        public BattleProgressState Progress;

        public static event EventHandler<BattleProgressState> OnProgressLoaded;
        public static event EventHandler<BattleProgressState> OnProgressChanged;
        
        /// <summary>
        /// Example: with WinnStreak 3 and WinnStreakMax 3, a win makes both 4 and sets LoseStreak
        /// to 0. A loss then sets LoseStreak to 1 and WinnStreak to 0, leaving WinnStreakMax at 4.
        /// BattlesFought rises either way.
        /// </summary>
        public void LogResult(bool win)
        {
            if (win)
            {
                Progress.BattlesWon++;
                Progress.WinnStreak++;
                if (Progress.WinnStreak > Progress.WinnStreakMax)
                {
                    Progress.WinnStreakMax = Progress.WinnStreak;
                }

                Progress.LoseStreak = 0;
            }
            else
            {
                Progress.BattlesLose++;
                Progress.LoseStreak++;
                if (Progress.LoseStreak > Progress.LoseStreakMax)
                {
                    Progress.LoseStreakMax = Progress.LoseStreak;
                }
                
                Progress.WinnStreak = 0;
            }
            Progress.BattlesFought++;

            OnProgressChanged?.Invoke(this, Progress);
        }

        public void LogChest()
        {
            Progress.ChestProgress.ChestProgress++;
            OnProgressChanged?.Invoke(this, Progress);
        }

        /// <summary>
        /// OnProgressLoaded fires only after a successful load; otherwise a fresh default state is
        /// used and no event is raised.
        /// </summary>
        private void Awake()
        {
            if (Load())
            {
                OnProgressLoaded?.Invoke(this, Progress);
            }
            else
            {
                Progress = new BattleProgressState();
            }
        }

        protected override void OnLoaded(BattleProgressState loadeData)
        {
            Progress = loadeData;
        }
        
        protected override BattleProgressState OnSave()
        {
            return Progress;
        }

        private void OnApplicationQuit()
        {
            Save();
        }
    }
}
