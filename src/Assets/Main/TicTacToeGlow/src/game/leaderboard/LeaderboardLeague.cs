/*
 * League tiers ranked by value, from NotSpecified at zero to Final at seven.
 */
namespace Assets.Main.TicTacToeGlow.src.game.leaderboard
{
    public enum LeaderboardLeague
    {
        NotSpecified = 0,
        Starting = 1,
        Bronze = 2,
        Silver = 3,
        Gold = 4,
        Platinum = 5,
        Diamond = 6,
        Final = 7
    }
}
