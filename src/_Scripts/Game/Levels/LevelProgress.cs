/*
 * Serializable per-level campaign record (id, unlock flag, completion count) and the list wrapper
 * that CampaingProgress saves.
 */
using System;
using System.Collections.Generic;
using Assets.Nordedor.Framework.UnityComponents.Enums;

namespace _Scripts.Game.Levels
{
    
    [Serializable]
    public class LevelProgress
    {
        public int Id;
        public bool Unlocked;
        public int Completed;

        /// <summary>
        /// Completion takes priority: Completed 2 with Unlocked false still gives Completed;
        /// otherwise the result is Unlocked if the flag is set, else Locked.
        /// </summary>
        public ItemProgressState State
        {
            get
            {
                if (Completed > 0)
                {
                    return ItemProgressState.Completed;
                }

                if (Unlocked)
                {
                    return ItemProgressState.Unlocked;
                }
                return ItemProgressState.Locked;
            }
        }
    }

    [Serializable]
    public class ProgressState
    {
        public List<LevelProgress> Levels = new List<LevelProgress>();
    }
}
