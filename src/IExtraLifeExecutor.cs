/*
 * Picks which board tiles an extra life clears, given why the game was lost.
 */
using System.Collections.Generic;

public interface IExtraLifeExecutor
{
    IList<BoardTile> GetTilesToRemove(LoseReason _loseReason, Board _board);
}
