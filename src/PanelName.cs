/// <summary>
/// Holds the string IDs of the game's panels as constants. GetShortName removes every occurrence of
/// "Panel" from an ID, e.g. "ThemeShopPanel" gives "ThemeShop"; a null ID throws.
/// </summary>
public static class PanelName {
	public const string Results = "ResultsPanel";
	public const string ThemeShop = "ThemeShopPanel";
	public const string Options = "OptionsPanel";
	public const string PauseGame = "PauseGamePanel";
	public const string Generic = "GenericPanel";
	public const string Progress = "ProgressPanel";
	public const string Credits = "CreditsPanel";
	public const string Developer = "DeveloperPanel";
	public const string Tutorial = "TutorialPanel";
	public const string CoinBalance = "CoinBalancePanel";

	public static string GetShortName(string _panelID) {
		return _panelID.Replace ("Panel", string.Empty);
	}
}
