/*
 * Accumulates one game's statistics from event callbacks: block placements, rotations, line
 * removals and board snapshots each update running counters. Rotations counted since the last
 * placement are folded into a running maximum when the next block is placed. Board snapshots
 * either keep the largest set of colour clusters seen at once, or record a losing cluster when the
 * biggest cluster exceeds the limit. It can be seeded from an earlier stats snapshot so counting
 * continues from those values.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using ValleRia.Logging;
using ValleRia.Collections;

public class EventAwareGameStats : IEventAwareGameStats {
	/// <summary>
	/// Cap on how many colour clusters are kept from each board snapshot after sorting by size.
	/// </summary>
	private const int MAX_CLUSTERS_KEPT = 6;

	private int m_blocksPlaced;
	private int m_blockRotations;
	private int m_linesRemoved;
	private int m_tilesRemoved;
	private IDictionary<int, int> m_linesRemovedAtOnce;
	private int m_maxTimesBlockRotated;
	private IList<ClusterSize> m_largestClustersAtOnce;
	private ClusterSize m_losingCluster;

	private Block m_lastPlacedBlock;
	/// <summary>
	/// Rotations since the last placement. HandleBlockPlaced folds this into m_maxTimesBlockRotated
	/// and then resets it to zero.
	/// </summary>
	private int m_currentBlockRotations;

	public EventAwareGameStats() {
		m_largestClustersAtOnce = new List<ClusterSize>();
		m_linesRemovedAtOnce = new Dictionary<int, int>();
	}

	public EventAwareGameStats(int _blocksPlaced, int _linesRemoved, int _tilesRemoved) : this() {
		m_blocksPlaced = _blocksPlaced;
		m_blockRotations = 0;
		m_linesRemoved = _linesRemoved;
		m_tilesRemoved = _tilesRemoved;
	}

	/// <summary>
	/// A null snapshot keeps the empty collections from the parameterless constructor and all
	/// counters at zero.
	/// </summary>
	public EventAwareGameStats(IReadOnlyGameStats _stats) : this() {
		if (_stats == null)
			return;
		m_blocksPlaced = _stats.BlocksPlaced;
		m_blockRotations = _stats.BlockRotations;
		m_linesRemoved = _stats.LinesRemoved;
		m_tilesRemoved = _stats.TilesRemoved;
		m_linesRemovedAtOnce = _stats.LinesRemovedAtOnce;
		m_maxTimesBlockRotated = _stats.MaxTimesBlockRotated;
		m_largestClustersAtOnce = _stats.LargestClustersAtOnce;
		m_losingCluster = _stats.LargestLosingCluster;
	}

	public void HandleBlockPlaced(BlockPlacement _placement) {
		m_blocksPlaced += 1;
		// The maximum is checked before the reset so the block just placed counts. For example,
		// with a maximum of 2, three rotations followed by a placement raise the maximum to 3.
		if (m_currentBlockRotations > m_maxTimesBlockRotated) {
			m_maxTimesBlockRotated = m_currentBlockRotations;
		}

		m_lastPlacedBlock = _placement.BlockObj;
		m_currentBlockRotations = 0;
	}

	public void HandleLinesRemoved(IList<LineInfo> _lines) {
		m_linesRemoved += _lines.Count;

		// Tiles removed is the sum of the line sizes. Two cleared lines of size 9 add 2 lines and
		// 18 tiles, and bump the histogram entry for key 2.
		List<int> sizes = _lines.ToList().ConvertAll(item => item.Size);
		int tilesSum = sizes.Sum();
		m_tilesRemoved += tilesSum;


		// The histogram is keyed by how many lines were cleared in one event, and its value counts
		// such events.
		int count = _lines.Count;
		if (m_linesRemovedAtOnce.ContainsKey(count)) {
			m_linesRemovedAtOnce[count] += 1;
		} else {
			m_linesRemovedAtOnce[count] = 1;
		}
	}

	public void HandleBlockRotated(Block _block) {
		m_currentBlockRotations += 1;
		m_blockRotations += 1;
	}

	public void HandleNewBoardState(Board _board) {
		IList<BoardTileCluster> clusters = _board.GetAllClusters();
		List<ClusterSize> colorClusters = new List<ClusterSize>();
		foreach (BoardTileCluster c in clusters) {
			if (!ModelConsts.IsColor(c.BaseType)) {
				continue;
			}
			colorClusters.Add(new ClusterSize(c.BaseType, c.Count));
		}

		// The sort is descending, so index 0 holds the largest cluster.
		colorClusters.Sort(ClusterSizeComparerDesc);

		if (colorClusters.Count > 0) {
			int firstSize = colorClusters[0].Size;
			// The largest cluster exceeding the limit becomes the losing cluster. The method
			// returns early, so the largest-at-once record is not updated from this snapshot.
			if (firstSize > ModelConsts.MAX_CLUSTER_SIZE) {
				m_losingCluster = colorClusters[0];
				return;
			}
		}

		// Keeps at most the six biggest clusters before comparing them with the stored record.
		colorClusters = colorClusters.Take(MAX_CLUSTERS_KEPT).ToList();
		if (AreNewClustersLarger(colorClusters, m_largestClustersAtOnce)) {
			m_largestClustersAtOnce = colorClusters;
		}
	}

	public int BlocksPlaced { get { return m_blocksPlaced; } }
	public int BlockRotations { get { return m_blockRotations; } }
	public int LinesRemoved { get { return m_linesRemoved; } }
	public int TilesRemoved { get { return m_tilesRemoved; } }
	public IDictionary<int, int> LinesRemovedAtOnce { get { return m_linesRemovedAtOnce; } }
	public int MaxLinesRemovedAtOnce { get { return StatsUtils.GetMaxLinesRemovedAtOnce(m_linesRemovedAtOnce); } }
	public int MaxTimesBlockRotated { get { return m_maxTimesBlockRotated; } }
	public IList<ClusterSize> LargestClustersAtOnce { get { return m_largestClustersAtOnce; } }

	public ClusterSize LargestLosingCluster { get { return m_losingCluster; } }

	/// <summary>
	/// Compares sizes index by index, and the first difference decides. If the shared prefix ties,
	/// the larger total wins. New [5,4,3] against previous [5,4] ties on the prefix, then 12 &gt; 9
	/// gives true. New [5,3] against [5,4] gives false at index 1.
	/// </summary>
	private bool AreNewClustersLarger(IList<ClusterSize> _new, IList<ClusterSize> _previous) {
		if (_new.Count == 0) {
			return false;
		}
		if (_previous.Count == 0) {
			return true;
		}
		int minCount = Mathf.Min(_new.Count, _previous.Count);
		for (int i = 0; i < minCount; i += 1) {
			int newValue = _new[i].Size;
			int prevValue = _previous[i].Size;
			if (newValue > prevValue) {
				return true;
			}
			if (newValue < prevValue) {
				return false;
			}
		}

		List<int> newSizes = _new.ToList().ConvertAll(item => item.Size);
		List<int> prevSizes = _previous.ToList().ConvertAll(item => item.Size);
		int newSum = newSizes.Sum();
		int prevSum = prevSizes.Sum();
		return (newSum > prevSum);
	}

	/// <summary>
	/// Returns -1 when _x is larger, which places bigger clusters first.
	/// </summary>
	private int ClusterSizeComparerDesc(ClusterSize _x, ClusterSize _y) {
		// Intentionally reversed, so that comparison yields descending order.
		if (_x.Size == _y.Size)
			return 0;
		return _x.Size < _y.Size ? 1 : -1;
	}

	public override string ToString() {
		return string.Format("[GameStats: BlocksPlaced={0}, LinesRemoved={1}, TilesRemoved={2}, LinesRemovedAtOnce={3}, MaxTimesBlockRotated={4}, LargestClustersAtOnce={5}, LosingCluster={6}",
			BlocksPlaced,
			LinesRemoved,
			TilesRemoved,
			LinesRemovedAtOnce.Dump(),
			MaxTimesBlockRotated,
			LargestClustersAtOnce.Dump(),
			LargestLosingCluster);
	}
}
