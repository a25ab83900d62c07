/// <summary>
/// Rule switches: block rotation, how many blocks come per batch, and forcing at least one fitting
/// block.
/// </summary>
public interface IGameRuleParams
{
    bool AllowBlockRotation { get; }
    int BlockBatchSize { get; }
    bool ForceAtLeastOneBlockThatFits { get; }
}
