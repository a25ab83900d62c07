/*
 * Checks a board and the offered blocks for game over; the reason filter defaults to null.
 */
using System.Collections.Generic;
using UnityEngine;

public interface ILoseConditionChecker
{
    LoseConditions CheckGameOver(IReadOnlyBoard _board, ICurrentBlockProvider _blockProvider, IList<LoseReason> _reasonFilter = null);
}
