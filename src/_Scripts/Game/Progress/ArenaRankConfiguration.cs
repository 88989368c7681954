/*
 * Arena rank rules: a list of score ranges per rank, plus ProcessArenaMove, which shifts the
 * stored arena rank by at most one step per call and raises PlayerMovedRankEvent when it changes.
 * Rank 0 is left through battle wins, higher ranks through the player's Score.
 */
using System.Collections.Generic;
using System.Linq;
using _Scripts.Events;
using _Scripts.Players;
using Nordedor.Framework.Core.EditorAtributes;
using _Scripts.Units;
using UnityEngine;
using UnityEngine.Events;

namespace _Scripts.Game.Progress
{
    
    [CreateAssetMenu( menuName = "Heroes/Config/Arena Ranks Configuration", fileName = nameof(ArenaRankConfiguration))]
    public class ArenaRankConfiguration : ScriptableObject
    {

        public PlayerMovedArenaRankEvent PlayerMovedRankEvent;

        [BetterListOneLine(typeof(ArenaRankRange))]
        public List<ArenaRankRange> Ranks;

        /// <summary>
        /// An unlisted rank falls back to the last range, so ranks above the list reuse the top
        /// range; an empty list throws.
        /// </summary>
        public ArenaRankRange GetRange(int rank)
        {
            return Ranks.FirstOrDefault(x => x.Rank == rank) ?? Ranks.Last();
        }

        public void ProcessArenaMove(BattleProgress battleProgress, PlayerDetails player)
        {
            var current = battleProgress.Progress.ArenaProgres.ArenaRank;
            // From rank 0, reaching TutorialArenaWinsNeeded wins moves the player to rank 1 as a
            // new arena; fewer wins change nothing and raise no event.
            if (current == 0)
            {
                if (battleProgress.Progress.BattlesWon >= ProgresConstants.TutorialArenaWinsNeeded)
                {
                    battleProgress.Progress.ArenaProgres.ArenaRank = 1;
                    battleProgress.Progress.ArenaProgres.MaxArenaReached = 1;
                    PlayerMovedRankEvent.Invoke(new ArenaMoveEvent(){Current = current, MovedTo = battleProgress.Progress.ArenaProgres.ArenaRank, IsNewArena = true, MaxReached = 1});
                }
                return;
            }
            var range = GetRange(current);
            // A demotion event leaves IsNewArena and MaxReached unset and does not lower
            // MaxArenaReached.
            if (player.Score < range.RangeFrom)
            {
                battleProgress.Progress.ArenaProgres.ArenaRank--;
                PlayerMovedRankEvent.Invoke(new ArenaMoveEvent(){Current = current, MovedTo = battleProgress.Progress.ArenaProgres.ArenaRank});
                return;
            }

            // Example: rank 2 with range 100 to 200 and MaxArenaReached 2. A score of 450 moves
            // only to rank 3, marked new, and both MaxArenaReached and MaxReached become 3. Scores
            // from 100 to 199 change nothing.
            if (player.Score >= range.RangeTo)
            {
                battleProgress.Progress.ArenaProgres.ArenaRank++;
                var moveEvent = new ArenaMoveEvent()
                {
                    Current = current, 
                    MovedTo = battleProgress.Progress.ArenaProgres.ArenaRank,
                    IsNewArena = battleProgress.Progress.ArenaProgres.MaxArenaReached < battleProgress.Progress.ArenaProgres.ArenaRank
                };
                if (battleProgress.Progress.ArenaProgres.MaxArenaReached < battleProgress.Progress.ArenaProgres.ArenaRank)
                {
                    battleProgress.Progress.ArenaProgres.MaxArenaReached =
                        battleProgress.Progress.ArenaProgres.ArenaRank;
                }
                moveEvent.MaxReached = battleProgress.Progress.ArenaProgres.MaxArenaReached;
                PlayerMovedRankEvent.Invoke(moveEvent);
            }
        }
    }
}
