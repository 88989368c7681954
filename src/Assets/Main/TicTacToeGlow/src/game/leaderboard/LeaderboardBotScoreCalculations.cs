using System.Linq;
using Random = UnityEngine.Random;

namespace Assets.Main.TicTacToeGlow.src.game.leaderboard
{
    public static class LeaderboardBotScoreCalculations
    {
        /// <summary>
        /// The bots play on while the player does: each gains a random part, up to all, of the
        /// score the player gained since the last refresh. A loss moves no bot.
        /// </summary>
        public static PlayerLeaderboard RefreshLeaderbord(PlayerLeaderboard leaderboard, int playerScoreGain)
        {
            if (playerScoreGain > 0)
            {
                foreach (var bot in leaderboard.Players.Where(x => x != leaderboard.Player))
                {
                    bot.Score += Random.Range(0, playerScoreGain + 1);
                }
            }

            leaderboard.LastRefreshPlayerScore = leaderboard.Player.Score;
            leaderboard.SortLeaderboardByScore();
            return leaderboard;
        }
    }
}
