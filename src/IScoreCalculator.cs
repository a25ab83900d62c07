/*
 * Scores three events: a placed block's tiles, removed lines, and an emptied board.
 */
using System.Collections.Generic;

public interface IScoreCalculator
{
    ScoreInfo GetScoreForPlacedBlock(Board _board, IList<BoardTile> _tiles);
    ScoreInfo GetScoreForRemovedLines(Board _board, IList<LineInfo> _lines);
    ScoreInfo GetScoreForEmptyBoard(Board _board);
}
