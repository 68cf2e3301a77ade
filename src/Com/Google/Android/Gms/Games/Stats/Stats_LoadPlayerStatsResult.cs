using UnityEngine;

namespace Com.Google.Android.Gms.Games.Stats
{
	/// <summary>
	/// Container interface for PlayerStats data object. Contains methods to retrieve the PlayerStats
	/// object that was requested by <see cref="Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResult.getPlayerStats()">
	/// Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResult.getPlayerStats()
	/// </see> and <see cref="Com.Google.Android.Gms.Common.Api.Result.getStatus()">
	/// Com.Google.Android.Gms.Common.Api.Result.getStatus()
	/// </see>.
	/// </summary>
	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
	{
		/// <summary>
		/// Read getStatus first; the stats are only meaningful when the load succeeded.
		/// </summary>
		PlayerStats getPlayerStats();
	}
}
