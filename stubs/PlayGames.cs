// Stand-in for Google Play Games services (sign-in and player stats; not rebuilt): only the types that the
// interfaces in src/Com/Google/Android/Gms name, so they compile. Nothing calls them.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }

    public class PendingResult<R> { }

    public class GoogleApiClient { }
}
