/*
 * Carries the player's rank and the league rank of a finished leaderboard.
 */
namespace _Scripts.Players
{
    public class LeaderboardFinishedArgs
    {
        public int PlayerRank;
        public int LeaderboardRank;
    }
}
