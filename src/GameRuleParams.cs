/// <summary>
/// Holds game rules fixed at construction: whether blocks may rotate, how many blocks come per
/// batch, and whether at least one fitting block is forced. The last is off unless passed.
/// </summary>
public class GameRuleParams : IGameRuleParams
{
    private bool m_allowBlockRotation;
    private int m_blockBatchSize;
    private bool m_forceAtLeastOneBlockThatFits;

    public GameRuleParams(bool _allowBlockRotation, int _blockBatchSize, bool _forceAtLeastOneBlockThatFits = false)
    {
        m_allowBlockRotation = _allowBlockRotation;
        m_blockBatchSize = _blockBatchSize;
        m_forceAtLeastOneBlockThatFits = _forceAtLeastOneBlockThatFits;
    }

    public bool AllowBlockRotation { get { return m_allowBlockRotation; } }
    public int BlockBatchSize { get { return m_blockBatchSize; } }
    public bool ForceAtLeastOneBlockThatFits { get { return m_forceAtLeastOneBlockThatFits; } }
}
