/*
 * Combines several lose-condition checkers, returning the first result whose reason is not
 * GameNotLost, in constructor order, or the default result when none reports a loss.
 */
using System.Collections.Generic;
using System.Linq;

public class ORLoseConditionChecker : ILoseConditionChecker
{
    private List<ILoseConditionChecker> m_checkers;

    public ORLoseConditionChecker(params ILoseConditionChecker[] _conditions)
    {
        m_checkers = _conditions.ToList();
    }

    public LoseConditions CheckGameOver(IReadOnlyBoard _board, ICurrentBlockProvider _blockProvider, IList<LoseReason> _reasonFilter = null)
    {
        // Order decides which reason wins when several apply, and the same filter is passed on to
        // every checker.
        foreach (var checker in m_checkers)
        {
            LoseConditions condition = checker.CheckGameOver(_board, _blockProvider, _reasonFilter);
            if (condition.Reason != LoseReason.GameNotLost)
            {
                return condition;
            }
        }
        return default(LoseConditions);
    }
}
