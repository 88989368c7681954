/*
 * Direction of league change; zero means NotSpecified, not Stay.
 */
namespace Assets.Main.TicTacToeGlow.src.game.leaderboard
{
    public enum LeaderboardMove
    {
        NotSpecified = 0,
        Up = 1,
        Down = 2,
        Stay = 3
    }
}
