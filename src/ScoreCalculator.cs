/*
 * Computes the points for placing a block, clearing lines and emptying the board. Removed-line
 * reasons also store counts that StandardBonusFilter later reads as params.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class ScoreCalculator : IScoreCalculator
{
	public ScoreInfo GetScoreForPlacedBlock(Board _board, IList<BoardTile> _tiles)
	{
		// Two points per placed tile, so a 4-tile block scores 8.
		return new ScoreInfo(
							 ScoreType.PlacedBlock,
							 ScoreReason.TotalTiles,
							 2 * _tiles.Count
		                    );
	}

	public ScoreInfo GetScoreForRemovedLines(Board _board, IList<LineInfo> _lines)
	{
		ScoreInfo scoreInfo = new ScoreInfo(ScoreType.RemovedLines);

		foreach(LineInfo lineInfo in _lines)
		{
			// Each line adds 20 * 1.9^size to TotalTiles, and these add up across lines. A 6-tile
			// line gives about 940.9.
			scoreInfo.AddScore(ScoreReason.TotalTiles, 20 * Math.Pow(1.9, lineInfo.Size), lineInfo.Size);
		}

		if(_lines.Count > 1)
		{
			// The multi-line bonus is 220 * 3^count, then scaled by size/6 for each line in float
			// math. Two 6-tile lines give 1980, and a 3-tile line would halve that.
			double linesScore = 220 * Math.Pow(3, _lines.Count);

			foreach(LineInfo lineInfo in _lines)
			{
				linesScore *= lineInfo.Size / 6f;
			}

			scoreInfo.AddScore(ScoreReason.TotalLines, linesScore, _lines.Count);
		}

		List<BoardTileCluster> allClusters = new List<BoardTileCluster>();

		foreach(LineInfo lineInfo in _lines)
		{
			IList<BoardTileCluster> clusters = _board.GetAllClustersThatBelongToTiles(lineInfo.Tiles);
			allClusters.AddRange(clusters);
		}

		int clusterTileCount = allClusters.ConvertAll(item => item.Count).Sum();

		// _lines must be non-empty because the first line's size is read here. Cluster tiles are
		// summed per line with no de-duplication, and they score 9 * count^1.75 only when the sum
		// exceeds that size.
		if(clusterTileCount > _lines[0].Size)
		{ 
			scoreInfo.AddScore(ScoreReason.ClustersInLines, 9 * Math.Pow(clusterTileCount, 1.75), clusterTileCount);
		}
		
		double linesOfSingleTypeScore = 0;
		int linesOfSingleTypeCount = 0;

		foreach(LineInfo lineInfo in _lines)
		{
			HashSet<TileBaseType> tileTypes = lineInfo.AllTileTypes;

			if(tileTypes.Count != 1)
				continue;

			// A line whose tiles all share one type scores 10 * size^3, e.g. 2160 for 6 tiles.
			linesOfSingleTypeScore += 10 * Math.Pow(lineInfo.Size, 3);
			linesOfSingleTypeCount ++;
		}

		if(linesOfSingleTypeCount > 0)
		{
			scoreInfo.AddScore(ScoreReason.LinesOfSingleType, linesOfSingleTypeScore, linesOfSingleTypeCount);
		}

		return scoreInfo;
	}

	public ScoreInfo GetScoreForEmptyBoard(Board _board)
	{
		GridRect usableBoardRect = _board.GetUsableDimensions();

		// 180 points per usable cell, e.g. 11520 for an 8 by 8 area.
		return new ScoreInfo(
							 ScoreType.EmptyBoard,
							 ScoreReason.BoardSize,
							 180 * usableBoardRect.width * usableBoardRect.height
		                    );
	}
}
