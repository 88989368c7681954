/*
 * Daily goal manager that stays inactive while the arena rank is 0 and calls Init once the rank
 * rises above 0. The rank is checked in Start and again on each progress change or arena move.
 */
using System;
using _Scripts.Events;
using _Scripts.Game.Progress;
using Nordedor.Framework.Goals;
using Zenject;

namespace _Scripts.Game.Goals
{
    public class HeroesDailyGoalManager : DailyGoalsManager<HeroesGoal>
    {
        public bool Active = false;
        public PlayerMovedArenaRankEvent ArenaMovedEvent;

        [Inject] private BattleProgress progress;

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

        /// <summary>
        /// Ignores its arguments and rereads the injected progress; once Active is true, later
        /// calls skip, so Init runs only once from here.
        /// </summary>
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
    }
}
