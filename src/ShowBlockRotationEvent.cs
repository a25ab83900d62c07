using System;
using ValleRia.Events;

/// <summary>
/// Sent by the tutorial to the game scene to rotate an offered block as a demonstration; the
/// scene calls OnBlockWillRotate with the block's view before it turns it.
/// </summary>
public class ShowBlockRotationEvent : Event
{
    public const string EVENT_ID = "ShowBlockRotation";

    public readonly int BlockIndex;
    public readonly Action<BlockView> OnBlockWillRotate;

    public ShowBlockRotationEvent(int _blockIndex, Action<BlockView> _onBlockWillRotate) : base(EVENT_ID)
    {
        BlockIndex = _blockIndex;
        OnBlockWillRotate = _onBlockWillRotate;
    }
}
