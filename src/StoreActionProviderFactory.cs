/*
 * Static entry points that pick a store provider. The default, silent and in-game methods return
 * the matching classes. The main menu, options and results methods each build a
 * ConfigurableStoreActionProvider with the same two Enable calls given false.
 */
using ValleRia.Actions;

public static class StoreActionProviderFactory {
	public static IStoreActionProvider GetDefaultProvider(string _name = "") {
		return new FullStoreActionProvider(_name);
	}

	public static IStoreActionProvider GetSilentStoreProvider(string _name = "") {
		return new SilentIAPStoreActionProvider(_name);
	}

	public static IStoreActionProvider GetInGameStoreProvider(string _name = "") {
		return new InGameStoreActionProvider(_name);
	}

	/// <summary>
	/// The three configurable variants are built identically, and changing one does not change the
	/// others.
	/// </summary>
	public static IStoreActionProvider GetMainMenuProvider(string _name = "") {
		return new ConfigurableStoreActionProvider(_name)
			.EnableWillRequestIAPInfo(false)
			.EnableConnectionFailureForIAPInfo(false);
	}

	public static IStoreActionProvider GetOptionsProvider(string _name = "") {
		return new ConfigurableStoreActionProvider(_name)
			.EnableWillRequestIAPInfo(false)
			.EnableConnectionFailureForIAPInfo(false);
	}

	public static IStoreActionProvider GetResultsProvider(string _name = "") {
		return new ConfigurableStoreActionProvider(_name)
			.EnableWillRequestIAPInfo(false)
			.EnableConnectionFailureForIAPInfo(false);
	}
}
