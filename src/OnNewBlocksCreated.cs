/// <summary>
/// Parameterless signature for handlers run after new blocks are created.
/// </summary>
public delegate void OnNewBlocksCreated();
