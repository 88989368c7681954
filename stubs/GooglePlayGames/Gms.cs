// Stand-in for the Play Games plug-in's Android wrapper types that the copied interfaces in
// src/Com/Google/Android/Gms name (Status, PendingResult<R>, GoogleApiClient, PlayerStats,
// Stats_LoadPlayerStatsResultObject): empty types, nothing in the game uses them.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class PendingResult<R>
    {
    }

    public class GoogleApiClient
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
