/// <summary>
/// String names of the game's scenes; Options maps to "Settings". GetPrettyName returns its
/// argument unchanged, so logs and analytics receive the raw name.
/// </summary>
public static class SceneName {
	public const string Preloader = "Preloader";
	public const string AudioSetup = "AudioSetup";
	public const string MainMenu = "MainMenu";
	public const string ThemeSelection = "ThemeSelection";
	public const string Game = "Game";
	public const string Lose = "Lose";
	public const string ResultsScreen = "ResultsScreen";
	public const string Options = "Settings";
	public const string Store = "StoreScene";
	public const string Instructions = "Instructions";
	public const string PauseMenu = "PauseMenu";
	public const string AdTesting = "AdTesting";


	public static string GetPrettyName(string _sceneName) {
		return _sceneName;
	}
}
