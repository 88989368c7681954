using System.Collections.Generic;

namespace Assets.Main.TicTacToeGlow.src.game.leaderboard
{
    public static class LeaderboardConstants
    {
        /// <summary>
        /// How far above the player's score the best bots of a new table may start, as a share
        /// of that score: a low score leaves more room above it than a high one.
        /// </summary>
        public static readonly LeaderboardPerformance NEW_LEADERBOARD_TOP_SCORE_PERCENTAGE = new LeaderboardPerformance
        {
            new LeaderboardScorePerformance { _RangeFrom = 0, _RangeTo = 999, _Performances = new List<float> { 0.3f, 0.4f, 0.5f } },
            new LeaderboardScorePerformance { _RangeFrom = 1000, _RangeTo = int.MaxValue, _Performances = new List<float> { 0.1f, 0.15f, 0.2f } }
        };
    }
}
