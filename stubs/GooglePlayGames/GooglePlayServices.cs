// Stand-in for the Google Play services Java bindings (Com.Google.Android.Gms) that the plug-in
// files in src/Com name: empty declarations, no game file uses them.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class GoogleApiClient
    {
    }

    public class PendingResult<R>
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
