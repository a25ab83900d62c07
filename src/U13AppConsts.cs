using System.Collections.Generic;
public static class U13AppConsts
{
    public const string COINS_RESOURCE_ID = "coins";
    public const string REMOVE_ADS_RESOURCE_ID = "RemoveAds";
    public const string ACCOUNT_REWARD_RESOURCE_ID = "";
    public const string EXTRA_LIFE_REWARD_RESOURCE_ID = "ExtraLifeReward";
    public const string SWAP_BLOCKS_RESOURCE_ID = "SwapBlocks";
    public const string FB_LIKE_RESOURCE_ID = "FacebookLike";
    public const string TWITTER_FOLLOW_RESOURCE_ID = "TwitterFollow";
    public const string RATE_GAME_RESOURCE_ID = "RateGame";
    public const string WATCH_CREDITS_RESOURCE_ID = "WatchCredits";

	public static string GetThemeIDByResourceName(string _name)
	{
		return _name.Replace("Theme", string.Empty);
	}

	public static string GetResoureNameByThemeID(string _name)
	{
		return _name + "Theme";
	}

    public const string TRAIT_CURRENCY = "currency";
    public const string TRAIT_ACTION_REWARD = "action-reward";
    public const string TRAIT_THEME_SHOP = "theme-shop";
    public const string TRAIT_THEME = "theme";

	public const string FORCED_DEVICE_ID_INDEX_KEY = "forced_device_id_index";

	public const string METRIC_FIRST_VERSION = "first_version";

	/// <summary>
	/// Gets the visible languages.
	/// These languages cannot be turned off by the user.
    /// Automatically, the support for visible languages is enabled, too.
	/// </summary>
	/// <value>The visible languages.</value>
	public readonly static IList<string> VisibleLanguages = 
		new List<string>() {
				"es",
				"en",
				"pt",
				"ru",
				"de",
				"fr",
				"tr",
				"it",
				"nl",
				"el",
				"sv",
				"da",
				"nn",
				"fi"
		};

	/// <summary>
    /// Gets the languages which are enabled by the app.
	/// </summary>
	/// <value>The supported languages.</value>
	public readonly static IList<string> SupportedLanguages = 
		new List<string>() {
			"en",
			"da",
			"nl",
			"fi",
			"fr",
			"de",
			"el",
			"it",
			"nn",
			"pt",
			"ru",
			"es",
			"sv",
			"tr"
		};
}
