/*
 * Pairs all-time app stats with the current game's stats, plus an optional board and block
 * snapshot. All read-only app-stat properties answer from the all-time stats. Current-game figures
 * are available only through CurrentGameStats.
 */
using System.Collections.Generic;

public class FullPlayerStats : IReadOnlyAppStats {

	public readonly IReadOnlyAppStats AllTimeStats;
	public readonly IReadOnlyGameStats CurrentGameStats;

	public IReadOnlyBoard CurrentBoard;
	public IList<Block> CurrentBlocks;

	public FullPlayerStats(IReadOnlyAppStats _allTime, IReadOnlyGameStats _currentGame) {
		AllTimeStats = _allTime;
		CurrentGameStats = _currentGame;
	}

	/// <summary>
	/// Board and blocks stay null until this is called after construction.
	/// </summary>
	public void SetGameState(IReadOnlyBoard _currentBoard, IList<Block> _currentBlocks) {
		CurrentBoard = _currentBoard;
		CurrentBlocks = _currentBlocks;
	}

	public int GamesPlayed { get { return AllTimeStats.GamesPlayed; } }
	public int BlocksPlaced { get { return AllTimeStats.BlocksPlaced; } }
	public int BlockRotations { get { return AllTimeStats.BlockRotations; } }
	public int LinesRemoved { get { return AllTimeStats.LinesRemoved; } }
	public int TilesRemoved { get { return AllTimeStats.TilesRemoved; } }
	public IDictionary<int, int> LinesRemovedAtOnce { get { return AllTimeStats.LinesRemovedAtOnce; } }
	public int MaxLinesRemovedAtOnce { get { return AllTimeStats.MaxLinesRemovedAtOnce; } }
	public int MaxTimesBlockRotated { get { return AllTimeStats.MaxTimesBlockRotated; } }
	public IList<ClusterSize> LargestClustersAtOnce { get { return AllTimeStats.LargestClustersAtOnce; } }

	public ClusterSize LargestLosingCluster { get { return AllTimeStats.LargestLosingCluster; } }

	public override string ToString() {
		return string.Format("[FullPlayerStats: \nAllTimeAppStats={0}, \nCurrentGameStats={1}\n]",
			AllTimeStats,
			CurrentGameStats);
	}
}
