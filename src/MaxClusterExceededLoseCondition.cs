/// <summary>
/// Holds the cluster whose size caused a MaxClusterSize loss.
/// </summary>
public struct MaxClusterExceededLoseCondition {
	public readonly BoardTileCluster Cluster;

	public MaxClusterExceededLoseCondition(BoardTileCluster _cluster) {
		Cluster = _cluster;
	}
}
