/*
 * Declares loadPlayerStats, which returns a pending result that carries player statistics and
 * takes a forceReload flag.
 */
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats
    {
        PendingResult<Stats_LoadPlayerStatsResult> loadPlayerStats(GoogleApiClient apiClient, bool forceReload);
    }
}
