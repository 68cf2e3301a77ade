using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Games.Stats;
using UnityEngine;

namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// Mirrors the Play Games player statistics API.
    /// </summary>
    public interface Stats
    {
        /// <summary>
        ///     Asynchronously load the player stats for the currently signed-in player.
        /// 
        /// <p/>
        /// <p>
        /// A user must be signed in before calling this method.  Attempting to call this method
        /// while a user is not signed may cause your game to crash.  Check
        /// <see cref="Com.Google.Android.Gms.Games.GamesClientClass.isConnected()">Com.Google.Android.Gms.Games.GamesClientClass.isConnected()
        /// </see>
        ///     before calling this method.
        /// </p>
        /// </summary>
        /// <param name="arg_GoogleApiClient_1">a connected GoogleApiClient</param>
        /// <param name="arg_bool_2">if true, this call will clear any locally cached data and attempt to fetch the latest
        /// data from the server. This would commonly be used for something like a
        /// swipe-to-refresh interaction. Normally, if data is available locally, this method
        /// would return promptly with the locally cached data, while also faulting in a remote
        /// data refresh asynchronously.</param>
        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
    }
}
