/*
 * Campaign progress contract keyed by integer level id. SetCampaing supplies the level
 * definitions, and the other methods unlock, complete and count completions of levels, return
 * levels or their progress, and clear all progress.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using _Scripts.Game.Levels;
using UnityEngine;

namespace _Scripts.Game
{
    public interface ICampaingProgress
    {
        /// <summary>
        /// Taking the LevelDefinitions here suggests levels are looked up after this call; the
        /// contract does not state that order.
        /// </summary>
        void SetCampaing(LevelDefinitions campaing);
        void UnlockLevel(int levelId);
        bool IsLevelUnlocked(int levelId);
        /// <summary>
        /// Completion is counted per level, since LevelCompletedTimes returns an int rather than a
        /// flag.
        /// </summary>
        void CompleteLevel(int levelId);
        int LevelCompletedTimes(int levelId);
        List<Level> GetLevels();
        Level GetLevel(int levelId);
        LevelProgress GetLevelProgress(int levelId);
        void ClearProgress();
    }
}
