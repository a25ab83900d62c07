/*
 * Reports a loss when a colored cluster on the board grows past a fixed size limit, returning the
 * first such cluster found; clusters whose base type is not a color are skipped.
 */
using System.Collections.Generic;

public class ClusterLimitOverrunLoseConditionChecker : ILoseConditionChecker
{
    private int m_maxSize;

    public ClusterLimitOverrunLoseConditionChecker(int _maxSize)
    {
        m_maxSize = _maxSize;
    }

    public LoseConditions CheckGameOver(IReadOnlyBoard _board, ICurrentBlockProvider _blockProvider, IList<LoseReason> _reasonFilter = null)
    {
        // A filter without MaxClusterSize skips the check entirely, while a null filter means
        // every reason is checked.
        if (_reasonFilter != null && !_reasonFilter.Contains(LoseReason.MaxClusterSize))
        {
            return default(LoseConditions);
        }

        foreach (BoardTileCluster cluster in _board.GetAllClusters())
        {
            if (!ModelConsts.IsColor(cluster.BaseType))
            {
                continue;
            }

            // Strictly greater: with a limit of 10, a cluster of 10 tiles survives and one of 11
            // loses.
            if (cluster.Count > m_maxSize)
            {
                return new LoseConditions(new MaxClusterExceededLoseCondition(cluster));
            }
        }
        return default(LoseConditions);
    }
}
