namespace Com.Google.Android.Gms.Games.Stats
{
    using Com.Google.Android.Gms.Common.Api;

    /// <summary>
    /// Stats.Stats_LoadPlayerStatsResult - Result interface for loading a particular
    /// set of player stats.
    /// </summary>
    public interface Stats_LoadPlayerStatsResult : Result
    {
        /// <summary>
        /// Returns the player’s overall stats.
        /// </summary>
        /// <returns>The player’s overall stats.</returns>
        PlayerStats getPlayerStats();
    }

}
