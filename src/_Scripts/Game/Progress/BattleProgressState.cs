/*
 * Serializable battle record saved by BattleProgress: result counters, streaks, and nested chest
 * and arena progress.
 */
using System;

namespace _Scripts.Game.Progress
{
    [Serializable]
    public class BattleProgressState
    {
        public int BattlesFought;
        public int BattlesWon;
        public int BattlesLose;
        public int WinnStreak;
        public int LoseStreak;
        public int WinnStreakMax;
        public int LoseStreakMax;
        public int UnitsKilled;
        
        
        /// <summary>
        /// Created inline so that a newly constructed state already has both nested objects.
        /// </summary>
        public ChestProgressState ChestProgress = new ChestProgressState();
        public ArenaProgressState ArenaProgres = new ArenaProgressState();
    }

    
    [Serializable]
    public class ChestProgressState
    {
        public int ChestProgress;
        public int KillerChestProgress;
        public int SlayerChestProgress;
    }

    [Serializable]
    public class ArenaProgressState
    {
        /// <summary>
        /// Rank 0 marks the tutorial arena, which ProcessArenaMove leaves after enough wins;
        /// MaxArenaReached starts at 1.
        /// </summary>
        public int ArenaRank;
        public int MaxArenaReached = 1;
    }
}
