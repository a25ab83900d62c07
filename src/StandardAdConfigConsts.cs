/// <summary>
/// Keys for ad configuration entries; delays come in paired second and minute forms, and
/// kMinSessions maps to the text min_session, singular, unlike its own name.
/// </summary>
public static class StandardAdConfigConsts
{
    public const string kNetworks = "networks";
    public const string kDisplayOdds = "display_odds";
    public const string kMaxPerSession = "max_per_session";
    public const string kSkipsBetweenDisplay = "skips_between_display";
    public const string kInitialSkips = "initial_skips";
    public const string kMinDelaySec = "min_delay_sec";
    public const string kMinDelayMin = "min_delay_min";
    public const string kInitialDelaySec = "initial_delay_sec";
    public const string kInitialDelayMin = "initial_delay_min";
    public const string kMinSessions = "min_session";
    public const string kMaxRetries = "max_retries";
}
