/// <summary>
/// Records why a game was lost: each constructor sets Reason to match its detail and leaves the
/// other detail at default. A default instance has default Reason and no details.
/// </summary>
public struct LoseConditions {
	public readonly LoseReason Reason;
	public readonly BlocksDontFitLoseCondition BlockConditions;
	public readonly MaxClusterExceededLoseCondition ClusterConditions;

	public LoseConditions(BlocksDontFitLoseCondition _blockConditions) {
		Reason = LoseReason.NoBlockFits;
		BlockConditions = _blockConditions;
		ClusterConditions = new MaxClusterExceededLoseCondition();
	}

	public LoseConditions(MaxClusterExceededLoseCondition _clusterConditions) {
		Reason = LoseReason.MaxClusterSize;
		ClusterConditions = _clusterConditions;
		BlockConditions = new BlocksDontFitLoseCondition();
	}
}
