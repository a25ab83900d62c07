/// <summary>
/// Read-only pairing of a network ID with an odds value; ToString formats both for logging.
/// </summary>
public class NetworkOdds {
	public readonly string NetworkID;
	public readonly float Odds;

	public NetworkOdds(string _networkID, float _odds) {
		NetworkID = _networkID;
		Odds = _odds;
	}

	public override string ToString () {
		return string.Format ("[NetworkOdds Network: {0}, Odds: {1}]", NetworkID, Odds);
	}
}
