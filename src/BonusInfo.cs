/*
 * Turns a ScoreInfo into the list of bonuses to display. GetBonusInfo walks every score reason
 * except TotalTiles and hands each one to a builder for that reason. A builder returns the
 * all-default BonusInfo to mean "no bonus", and those results are dropped. The line and cluster
 * builders first check the count stored as that reason's params. Each kept bonus carries the
 * reason's truncated points, a localized text and a "+points" label.
 */
using System.Collections.Generic;
using ValleRia.Localization;
using ValleRia.Utils;

public class StandardBonusFilter : IBonusFilter
{
	public IList<BonusInfo> GetBonusInfo(ScoreInfo _scoreInfo)
	{
		SWLogger.Debug("StandardBonusFilter scoreInfo: " + _scoreInfo);

		IList<BonusInfo> retBonusInfo = new List<BonusInfo>();
		
		foreach (KeyValuePair<ScoreReason, int> pair in _scoreInfo.AllScores)
		{
			if(pair.Key == ScoreReason.TotalTiles)
				continue;

			BonusInfo bonusInfo = GetBonusInfo(pair.Key, _scoreInfo);

			// object.Equals compares the boxed struct field by field, so only a result with every
			// field unset is treated as no bonus.
			if(object.Equals(bonusInfo, default(BonusInfo)))
				continue;
			
			retBonusInfo.Add(bonusInfo);
		}

		return retBonusInfo;
	}

	private BonusInfo GetBonusInfo(ScoreReason _reason, ScoreInfo _scoreInfo)
	{
		switch(_reason)
		{
			case ScoreReason.TotalLines:
				return GetBonusByLinesRemoved(_scoreInfo);

			case ScoreReason.ClustersInLines:
				return GetBonusByLargeClusters(_scoreInfo);

			case ScoreReason.LinesOfSingleType:
				return GetBonusSameColorLines(_scoreInfo);

			case ScoreReason.BoardSize:
				return GetBonusByEmptyBoard(_scoreInfo);

			// Reasons without a builder fall through to the no-bonus marker.
			default:
				return default(BonusInfo);
		}
	}

	private BonusInfo GetBonusByLinesRemoved(ScoreInfo _scoreInfo)
	{
		int linesCount = _scoreInfo.GetFactorParams<int>(ScoreReason.TotalLines);

		// The params hold the number of lines removed, so a single line earns no bonus. For 3
		// lines, the text is formatted with 3.
		if(linesCount < 2)
			return default(BonusInfo);

		BonusInfo retBonusInfo = new BonusInfo();
		Pair<ScoreReason, int> factor = _scoreInfo.GetFactor(ScoreReason.TotalLines);
		retBonusInfo.Score = factor.Second;

		retBonusInfo.BonusType = ScoreBonusType.MultipleLinesRemoved;
		retBonusInfo.BonusText = "bonus_removed_lines".TranslatedFormatted(linesCount);
		retBonusInfo.ScoreText = "+" + factor.Second;

		return retBonusInfo;
	}

	private BonusInfo GetBonusByLargeClusters(ScoreInfo _scoreInfo)
	{
		int clusterTileCount = _scoreInfo.GetFactorParams<int>(ScoreReason.ClustersInLines);

		// Requires at least 20 clustered tiles, read from the ClustersInLines params.
		// ScoreCalculator can record this reason for smaller counts, and this check hides those.
		if(clusterTileCount < 20)
			return default(BonusInfo);
		
		BonusInfo retBonusInfo = new BonusInfo();
		Pair<ScoreReason, int> factor = _scoreInfo.GetFactor(ScoreReason.ClustersInLines);
		retBonusInfo.Score = factor.Second;

		retBonusInfo.BonusType = ScoreBonusType.LargeClustersInRemovedLine;
		retBonusInfo.BonusText = "bonus_large_clusters".Translated();
		retBonusInfo.ScoreText = "+" + factor.Second;

		return retBonusInfo;
	}

	private BonusInfo GetBonusSameColorLines(ScoreInfo _scoreInfo)
	{
		// No threshold here, because ScoreCalculator records this reason only when at least one
		// line had a single tile type.
		BonusInfo retBonusInfo = new BonusInfo();
		Pair<ScoreReason, int> factor = _scoreInfo.GetFactor(ScoreReason.LinesOfSingleType);
		retBonusInfo.Score = factor.Second;

		retBonusInfo.BonusType = ScoreBonusType.SameColorLinesRemoved;
		retBonusInfo.BonusText = "bonus_same_color_lines".Translated();
		retBonusInfo.ScoreText = "+" + factor.Second;

		return retBonusInfo;
	}

	private BonusInfo GetBonusByEmptyBoard(ScoreInfo _scoreInfo)
	{
		BonusInfo retBonusInfo = new BonusInfo();
		Pair<ScoreReason, int> factor = _scoreInfo.GetFactor(ScoreReason.BoardSize);
		retBonusInfo.Score = factor.Second;

		retBonusInfo.BonusType = ScoreBonusType.BoardCleared;
		retBonusInfo.BonusText = "bonus_cleared_board".Translated();
		retBonusInfo.ScoreText = "+" + factor.Second;

		return retBonusInfo;
	}
}

public struct BonusInfo
{
	/// <summary>
	/// StandardBonusFilter does not set this field, so it stays null in the bonuses it returns.
	/// </summary>
	public ScoreInfo ScoreInfo;
	public ScoreBonusType BonusType;
	public int Score;
	public string BonusText;
	public string ScoreText;

	public override string ToString()
	{
		return string.Format("[BonusInfo Type={0}, BonusScore={1}, {2}: {3}]", BonusType, Score, BonusText, ScoreText);
	}
}
