/*
 * Persistent campaign progress holding one LevelProgress per level in the assigned
 * LevelDefinitions. The progress is loaded or created in Start, then queried and updated by level
 * id. GetLevel joins a definition with its progress entry into a Level, and unlocking or
 * completing a level saves right after changing its entry.
 */
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Core.Persistence;
using UnityEngine;
using Zenject;

namespace _Scripts.Game.Levels
{
    public class CampaingProgress : PersistentMonoBehaviour<ProgressState>,ICampaingProgress
    {
        public LevelDefinitions LevelDefinitions;

        private ProgressState progress;

        /// <summary>
        /// LevelDefinitions must be set, in the inspector or through SetCampaing, before Start,
        /// because both Reset and the sync below read it.
        /// </summary>
        private void Start()
        {
            if (!Load())
            {
                Reset();
            }

            
            // Only when the counts differ, an entry is appended for every defined level id that
            // has none; level 1 starts unlocked and the others locked. Existing entries are kept
            // unchanged.
            if (LevelDefinitions.Levels.Collection.Count != progress.Levels.Count)
            {
                var notInList = LevelDefinitions.Levels.Collection
                    .Where(x => progress.Levels.All(p => p.Id != x.LevelId));

                foreach (var level in notInList)
                {
                    progress.Levels.Add(new LevelProgress(){Id = level.LevelId, Unlocked = (level.LevelId == 1 )});
                }
            }
        }

        public void SetCampaing(LevelDefinitions campaing)
        {
            this.LevelDefinitions = campaing;
        }

        /// <summary>
        /// Replaces all progress with fresh entries, with only level 1 unlocked, and saves, so
        /// ClearProgress also wipes completion counts.
        /// </summary>
        private void Reset()
        {
            progress = new ProgressState();
            this.LevelDefinitions.Levels.Collection.ForEach(x =>
            {
                progress.Levels.Add(new LevelProgress(){Id = x.LevelId, Unlocked = (x.LevelId == 1 )});
            });
            
            Save();
        }

        protected override void OnLoaded(ProgressState loadeData)
        {
            progress = loadeData;
        }

        protected override ProgressState OnSave()
        {
            return progress;
        }

        /// <summary>
        /// Unknown ids are ignored and nothing is saved.
        /// </summary>
        public void UnlockLevel(int levelId)
        {
            var level = progress.Levels.FirstOrDefault(x => x.Id == levelId);
            if (level != null)
            {
                level.Unlocked = true;
                Save();
            }
        }

        public bool IsLevelUnlocked(int levelId)
        {
            var level = progress.Levels.FirstOrDefault(x => x.Id == levelId);
            return level != null && level.Unlocked;
        }

        /// <summary>
        /// Each call adds one completion and saves; any count above 0 makes the entry's State
        /// Completed.
        /// </summary>
        public void CompleteLevel(int levelId)
        {
            var level = progress.Levels.FirstOrDefault(x => x.Id == levelId);
            if (level != null)
            {
                level.Completed++;
                Save();
            }
        }

        public int LevelCompletedTimes(int levelId)
        {
            var level = progress.Levels.FirstOrDefault(x => x.Id == levelId);
            if (level != null)
            {
                return level.Completed;
            }

            return 0;
        }

        public List<Level> GetLevels()
        {
            // Builds one Level per defined level, in definition order; a definition without a
            // progress entry yields null in the list.
            return LevelDefinitions.Levels.Collection.Select(x => GetLevel(x.LevelId)).ToList();
        }

        public LevelProgress GetLevelProgress(int levelId)
        {
            return progress.Levels.FirstOrDefault(x => x.Id == levelId);
        }
        
        public Level GetLevel(int levelId)
        {
            // The local name shadows the field, hence this.progress. Returns null unless both a
            // definition and a progress entry exist.
            var progress = this.progress.Levels.FirstOrDefault(x => x.Id == levelId);
            var definitions = (LevelDefinitions.Get(levelId));
            if (definitions != null && progress != null)
            {
                
                return new Level()
                {
                    LevelId = levelId, Definition = definitions,
                    Progress = progress
                };
            }

            return null;
        }

        public void ClearProgress()
        {
            Reset();
        }
    }

    /// <summary>
    /// Progress is the stored entry itself, so changing it changes what the next save writes.
    /// </summary>
    public class Level
    {
        public int  LevelId;
        public LevelProgress Progress;
        public ScriptableLevelDefinition Definition;
        

    }
}
