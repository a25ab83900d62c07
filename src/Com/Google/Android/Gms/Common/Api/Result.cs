namespace Com.Google.Android.Gms.Common.Api
{
    #if (UNITY_ANDROID)
    public interface Result
    {
        Status getStatus();
    }
    #endif
}
