/// <summary>
/// Five placement name strings and one float of 0.6; all are const, so each value is compiled into
/// every use.
/// </summary>
public static class AdConsts
{
    public const string kPlacementInGameBanner = "InGameBanner";
    public const string kPlacementResultsInterstitial = "ResultsInterstitial";
    public const string kPlacementExtraLifeReward = "ExtraLifeReward";
    public const string kPlacementBlockSwapReward = "BlockSwapReward";
    public const string kPlacementCoinReward = "CoinReward";
    public const float POLLFISH_ODDS_EXTRA_LIFE = 0.6f;
}
