/*
 * Holds a game's statistics as a plain settable record. It is filled either by copying each value
 * from another stats source through the property setters, or left at defaults.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using ValleRia.Collections;

public class MemoizedGameStats : IRawGameStats {
	private int m_blocksPlaced;
	private int m_blockRotations;
	private int m_linesRemoved;
	private int m_tilesRemoved;
	private IDictionary<int, int> m_linesRemovedAtOnce;
	private int m_maxTimesBlockRotated;
	private IList<ClusterSize> m_largestClustersAtOnce;
	private ClusterSize m_largestLosingCluster;

	/// <summary>
	/// Each value is assigned from the source's getter, so the histogram and cluster list are
	/// whatever objects the source returns.
	/// </summary>
	public MemoizedGameStats(IReadOnlyGameStats _stats) {
		BlocksPlaced = _stats.BlocksPlaced;
		BlockRotations = _stats.BlockRotations;
		LinesRemoved = _stats.LinesRemoved;
		TilesRemoved = _stats.TilesRemoved;
		LinesRemovedAtOnce = _stats.LinesRemovedAtOnce;
		MaxTimesBlockRotated = _stats.MaxTimesBlockRotated;
		LargestClustersAtOnce = _stats.LargestClustersAtOnce;
		LargestLosingCluster = _stats.LargestLosingCluster;
	}

	/// <summary>
	/// Only the cluster list is created. The histogram stays null, which MaxLinesRemovedAtOnce
	/// handles by returning 0.
	/// </summary>
	public MemoizedGameStats() {
		m_largestClustersAtOnce = new List<ClusterSize>();
	}

	public int BlocksPlaced { get { return m_blocksPlaced; } set { m_blocksPlaced = value; } }
	public int BlockRotations { get { return m_blockRotations; } set { m_blockRotations = value; } }
	public int LinesRemoved { get { return m_linesRemoved; } set { m_linesRemoved = value; } }
	public int TilesRemoved { get { return m_tilesRemoved; } set { m_tilesRemoved = value; } }
	public IDictionary<int, int> LinesRemovedAtOnce { get { return m_linesRemovedAtOnce; } set { m_linesRemovedAtOnce = value; } }
	/// <summary>
	/// Recomputed from the histogram on every read rather than stored.
	/// </summary>
	public int MaxLinesRemovedAtOnce { get { return StatsUtils.GetMaxLinesRemovedAtOnce(m_linesRemovedAtOnce); } }
	public int MaxTimesBlockRotated { get { return m_maxTimesBlockRotated; } set { m_maxTimesBlockRotated = value; } }
	public IList<ClusterSize> LargestClustersAtOnce { get { return m_largestClustersAtOnce; } set { m_largestClustersAtOnce = value; } }

	public ClusterSize LargestLosingCluster { get { return m_largestLosingCluster; } set { m_largestLosingCluster = value; } }

	/// <summary>
	/// Prints the derived maximum instead of the full histogram.
	/// </summary>
	public override string ToString () {
		return string.Format("[GameStats: BlocksPlaced={0}, BlockRotations={1}, LinesRemoved={2}, TilesRemoved={3}, MaxLinesRemovedAtOnce={4}, MaxTimesBlockRotated={5}, LargestClustersAtOnce={6}, LosingCluster={7}",
			BlocksPlaced,
			BlockRotations,
			LinesRemoved,
			TilesRemoved,
			MaxLinesRemovedAtOnce,
			MaxTimesBlockRotated,
			LargestClustersAtOnce.Dump(),
			LargestLosingCluster);
	}
}
