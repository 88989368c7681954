namespace Com.Google.Android.Gms.Games.Stats
{
    using Com.Google.Android.Gms.Common.Api;

    /// <summary>
    /// Stats.Stats interface.
    /// </summary>
    public interface Stats
    {
        /// <summary>
        /// Returns psot-awards stats for the currently signed-in user.
        /// </summary>
        /// <returns>The player stats.</returns>
        /// <param name="client">API Client this request belongs to.</param>
        /// <param name="forceReload">True to load data from the server, false to load data from a local cache but that data may be stale.</param>
        PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(
            GoogleApiClient client, bool forceReload);
    }

}
