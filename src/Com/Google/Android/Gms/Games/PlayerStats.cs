using GooglePlayGames.BasicApi;
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games
{
    namespace Stats
    {
        #if (UNITY_ANDROID)
        public interface PlayerStats
        {
            float getAverageSessionLength();
            float getChurnProbability();
            int getDaysSinceLastPlayed();
            int getNumberOfPurchases();
            int getNumberOfSessions();
            float getSessionPercentile();
            float getSpendPercentile();
            float getSpendProbability();
            float getHighSpenderProbability();
            float getTotalSpendNext28Days();
        }
        #endif
    }
}
