/// <summary>
/// Service keys for per-user and per-device file storage and for the Dradatia services, whose
/// values use a brimenex_ prefix.
/// </summary>
public static class ServicesConsts
{
    public const string kFileBasedStoragePerUser = "filebased_storage_per_user";
    public const string kFileBasedStoragePerDevice = "filebased_storage_per_device";
    public const string kDradatiaConnectivityDetector = "brimenex_connectivity_detector";
    public const string kDradatiaInstantMetrics = "brimenex_instant_metrics";
}
