/// <summary>
/// Signature for game events that pairs a SignificantEvent with an object payload, which handlers
/// must cast themselves.
/// </summary>
public delegate void OnSignificantEvent(SignificantEvent _event, object _info);
public enum SignificantEvent
{
    GameStarted,
    BlockRotated,
    BlockPlaced,
    LineWillBeRemoved,
    LineRemoved,
    ClusterRemoved,
    BoardSizeChanged,
    BoardHasNewState,
    ExtraLifeWillRemoveTiles,
    ExtraLifeRemovedTiles
}
