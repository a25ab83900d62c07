/*
 * Grows the playable area of a fixed maximum-size board as the game's progress total crosses
 * thresholds. The threshold-to-size map is always walked in ascending key order. Thresholds
 * already applied are recorded, starting with those reached at construction. CheckRenewProgress
 * applies at most one resize per call, to the size of the highest newly reached threshold. Tiles
 * inside the new area that were outer blocks are emptied, and usable tiles outside it become outer
 * blocks.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using ValleRia.Logging;

public class EvolvingBoardProgressManager : IBoardProgressManager {
	private GameProgressMgr m_progressMgr;
	private GridRect m_maxSize;
	private GridRect m_initialSize;
	private IDictionary<int, GridRect> m_growStepsPerPointSum;
	/// <summary>
	/// Thresholds already applied. Its count indexes into the sorted steps for CurrentSize and
	/// UpcomingSize.
	/// </summary>
	private IList<int> m_usedSteps;

	public EvolvingBoardProgressManager(GridRect _initialSize, GridRect _maxSize, IDictionary<int, GridRect> _steps, GameProgressMgr _progressMgr) {
		m_initialSize = _initialSize;
		m_maxSize = _maxSize;
		m_growStepsPerPointSum = _steps;
		m_progressMgr = _progressMgr;

		m_usedSteps = new List<int>();
		UpdateUsedSteps();
	}

	/// <summary>
	/// Marks every threshold already reached by current progress as used, so those steps do not
	/// trigger a resize later.
	/// </summary>
	private void UpdateUsedSteps() {
		foreach (KeyValuePair<int, GridRect> item in m_growStepsPerPointSum.OrderBy(item => item.Key)) {
			int progress = item.Key;
			if (m_progressMgr.CurrentProgress >= progress) {
				m_usedSteps.Add(progress);
			}
		}
	}

	public GridRect MaxSize { get { return m_maxSize; } }

	public Board CreateInitialBoard() {
		return new BoardBuilder(m_maxSize.height, m_maxSize.width)
			.FillWith(TileBaseType.Empty)
			.FillOuterTilesUpToSize(m_initialSize)
			.Build();
	}

	public IList<Point> CheckRenewProgress(Board _board) {
		List<Point> modifiedTilesPositions = new List<Point>();


		// Zero acts as the marker for "no new threshold reached".
		int newUsedStep = 0;
		GridRect newBoardSize = new GridRect();
		foreach (KeyValuePair<int, GridRect> item in m_growStepsPerPointSum.OrderBy(item => item.Key)) {
			int progress = item.Key;
			if (m_usedSteps.Contains(progress)) {
				continue;
			}
			if (m_progressMgr.CurrentProgress >= progress) {
				// When several thresholds are crossed at once, the earlier ones are only marked
				// used. With steps 10, 20 and 30 and progress 25, step 10 is marked, and the board
				// resizes to the size for step 20.
				if (newUsedStep > 0) {
					m_usedSteps.Add(newUsedStep);
				}
				newUsedStep = progress;
				newBoardSize = item.Value;
			} else {
				// The keys are ascending, so the first unreached threshold ends the scan.
				break;
			}
		}

		if (newUsedStep > 0) {
			m_usedSteps.Add(newUsedStep);
			IList<Point> positions = ModifyBoard(_board, newBoardSize);
			modifiedTilesPositions.AddRange(positions);
		}

		return modifiedTilesPositions;
	}

	public GridRect CurrentSize {
		get {
			if (m_usedSteps.Count == 0) {
				return m_initialSize;
			}
			return GetSizeAt(m_usedSteps.Count - 1);
		}
	}

	public GridRect UpcomingSize {
		get {
			// GetSizeAt clamps to the last step once every threshold is used.
			return GetSizeAt(m_usedSteps.Count);
		}
	}

	public float CurrentProgress {
		get {
			int lastStep = 0;
			foreach (KeyValuePair<int, GridRect> item in m_growStepsPerPointSum.OrderBy(item => item.Key)) {
				int step = item.Key;
				if (m_progressMgr.CurrentProgress < step) {
					// This is the fraction of the way from the last reached threshold to the next
					// one. With steps 10 and 20 and progress 15, it gives (15-10)/(20-10) = 0.5.
					// It is 1 once every threshold is passed.
					return (float)(m_progressMgr.CurrentProgress - lastStep) / (step - lastStep);
				}
				lastStep = step;
			}
			return 1f;
		}
	}

	private int GetStepAt(int _index) {
		List<KeyValuePair<int, GridRect>> items = m_growStepsPerPointSum.OrderBy(item => item.Key).ToList();
		return items[_index].Key;
	}

	private GridRect GetSizeAt(int _index) {
		List<KeyValuePair<int, GridRect>> items = m_growStepsPerPointSum.OrderBy(item => item.Key).ToList();
		// An index past the end steps back one at a time until it lands on the last entry.
		if (_index > items.Count - 1) {
			return GetSizeAt(_index - 1);
		}
		return items[_index].Value;
	}

	/// <summary>
	/// Returns the position of every tile it replaced, so callers can refresh just those tiles.
	/// </summary>
	private IList<Point> ModifyBoard(Board _board, GridRect _newBoardSize) {
		List<Point> modifiedTilesPositions = new List<Point>();

		IList<BoardTile> usableTiles = _board.GetUsableTiles();
		IList<BoardTile> stayingInPlace = BoardUtils.GetTilesFromCenter(_board, _newBoardSize);

		foreach (BoardTile newPlace in stayingInPlace) {
			TileBaseType tileType = newPlace.TileObj.BaseType;
			if (tileType == TileBaseType.OuterBlock) {
				_board.ReplaceTile(newPlace.X, newPlace.Y, new Tile(TileBaseType.Empty));
				modifiedTilesPositions.Add(new Point(newPlace.X, newPlace.Y));
			}
		}

		// Usable tiles that are not in the new area are turned into outer blocks.
		List<BoardTile> justToBeCleared = usableTiles.Except(stayingInPlace).ToList();
		foreach (BoardTile toBeCleared in justToBeCleared) {
			_board.ReplaceTile(toBeCleared.X, toBeCleared.Y, new Tile(TileBaseType.OuterBlock));
			modifiedTilesPositions.Add(new Point(toBeCleared.X, toBeCleared.Y));
		}

		return modifiedTilesPositions;
	}
}
