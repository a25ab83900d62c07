/*
 * Derives the bonus list to report from a computed ScoreInfo.
 */
using System.Collections.Generic;

public interface IBonusFilter
{
    IList<BonusInfo> GetBonusInfo(ScoreInfo _scoreInfo);
}
