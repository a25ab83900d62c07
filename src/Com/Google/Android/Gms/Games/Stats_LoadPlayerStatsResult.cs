using GooglePlayGames.BasicApi;
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games
{
    namespace Stats
    {
        #if (UNITY_ANDROID)
        public interface Stats_LoadPlayerStatsResult : Result
        {
            PlayerStats getPlayerStats();
        }
        #endif
    }
}
