/*
 * Stores app-wide stats as a mutable record. Every game-level property reads and writes through an
 * inner MemoizedGameStats, and only the games-played count is held here. Building from game stats
 * starts that count at zero, while building from app stats carries the count over.
 */
using System.Collections.Generic;
using ValleRia.Collections;

public class MemoizedAppStats : IRawAppStats {
	private IRawGameStats m_gameStats;

	private int m_gamesPlayed;

	public MemoizedAppStats(IReadOnlyGameStats _gameStats) {
		m_gameStats = new MemoizedGameStats(_gameStats);
		m_gamesPlayed = 0;
	}

	public MemoizedAppStats(IReadOnlyAppStats _appStats) {
		m_gameStats = new MemoizedGameStats(_appStats);
		m_gamesPlayed = _appStats.GamesPlayed;
	}

	/// <summary>
	/// Starts from an empty game record with zero games played.
	/// </summary>
	public MemoizedAppStats() : this(new MemoizedGameStats()) {}

	public int BlocksPlaced { get { return m_gameStats.BlocksPlaced; } set { m_gameStats.BlocksPlaced =value; } }
	public int BlockRotations { get { return m_gameStats.BlockRotations; } set { m_gameStats.BlockRotations=value; } }
	public int LinesRemoved { get { return m_gameStats.LinesRemoved; } set { m_gameStats.LinesRemoved=value; } }
	public int TilesRemoved { get { return m_gameStats.TilesRemoved; } set { m_gameStats.TilesRemoved=value; } }
	public IDictionary<int, int> LinesRemovedAtOnce { get { return m_gameStats.LinesRemovedAtOnce; } set { m_gameStats.LinesRemovedAtOnce=value; } }
	/// <summary>
	/// There is no setter because the value is derived from the line-clear histogram on each read.
	/// </summary>
	public int MaxLinesRemovedAtOnce { get { return m_gameStats.MaxLinesRemovedAtOnce; } }
	public int MaxTimesBlockRotated { get { return m_gameStats.MaxTimesBlockRotated; } set { m_gameStats.MaxTimesBlockRotated=value; } }
	public IList<ClusterSize> LargestClustersAtOnce { get { return m_gameStats.LargestClustersAtOnce; } set { m_gameStats.LargestClustersAtOnce=value; } }

	public ClusterSize LargestLosingCluster { get { return m_gameStats.LargestLosingCluster; } set { m_gameStats.LargestLosingCluster=value; } }

	public int GamesPlayed { get { return m_gamesPlayed; } set { m_gamesPlayed=value; } }

	public override string ToString() {
		return string.Format("[MemoizedAppStats: BlocksPlaced={0}, BlockRotations={1}, LinesRemoved={2}, TilesRemoved={3}, LinesRemovedAtOnce={4}, MaxTimesBlockRotated={5}, LargestClustersAtOnce={6}, LosingCluster={7} ## GamesPlayed={8}",
			BlocksPlaced,
			BlockRotations,
			LinesRemoved,
			TilesRemoved,
			LinesRemovedAtOnce.Dump(),
			MaxTimesBlockRotated,
			LargestClustersAtOnce.Dump(),
			LargestLosingCluster,
			GamesPlayed);
	}
}
