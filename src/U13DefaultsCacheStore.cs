/// <summary>
/// Fills the base cache store's three hooks with fixed JSON: a game state with a count of 1 each
/// for __UserData__ and PlainTheme, a metrics reply holding only an OK status, and the shared
/// release resource catalogue.
/// </summary>
public class U13DefaultsCacheStore : U13AbstractDefaultsCacheStore
{
	protected override string GetStateAndEnvironment()
	{
		return @"
{
  ""status"": ""OK"",
  ""game_state"": {
    ""state"": {
      ""__UserData__"": {
        ""count"": 1,
        ""user_data"": {}
      },
      ""PlainTheme"": {
        ""count"": 1,
        ""user_data"": {}
      }
    },
    ""modified"": 1498811673,
    ""version"": 1498811673
  },
  ""runtime_environment"": {
    ""brimenex_game_state_version"": ""1498811673"",
    ""brimenex_number_of_devices"": ""1""
  }
}";
	}

    protected override string GetGameMetrics()
	{
		return @"{
            ""status"": ""OK""
        }";
	}
	
	protected override string GetResources()
	{
		return U13DefaultResourcesRelease.GetResources();
	}
}
