/*
 * Combines several lose checks so that a loss is reported only when every checker reports one. The
 * loop stops at the first result whose reason is GameNotLost; otherwise the last checker's result
 * is returned.
 */
using System.Collections.Generic;
using System.Linq;

public class ANDLoseConditionChecker : ILoseConditionChecker
{
    List<ILoseConditionChecker> m_checkers;

    public ANDLoseConditionChecker(params ILoseConditionChecker[] _conditions)
    {
        m_checkers = _conditions.ToList();
    }

    public LoseConditions CheckGameOver(IReadOnlyBoard _board, ICurrentBlockProvider _blockProvider, IList<LoseReason> _reasonFilter = null)
    {
        // With no checkers the loop never runs, so a freshly constructed LoseConditions is
        // returned.
        LoseConditions result = new LoseConditions();

        foreach (ILoseConditionChecker checker in m_checkers)
        {
            result = checker.CheckGameOver(_board, _blockProvider, _reasonFilter);

            if (result.Reason == LoseReason.GameNotLost)
            {
                return result;
            }
        }

        return result;
    }

}
