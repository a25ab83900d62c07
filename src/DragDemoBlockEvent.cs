using System;
using ValleRia.Events;
using UnityEngine;

/// <summary>
/// Sent by the tutorial to the game scene to show how an offered block is dragged to TargetPos;
/// the scene creates a demo copy of the block and hands it with the target tile to OnBlockCreated.
/// </summary>
public class DragDemoBlockEvent : Event
{
    public const string EVENT_ID = "DragDemoBlock";

    public readonly int BlockIndex;
    public readonly Point TargetPos;
    public readonly Action<BlockView, Transform> OnBlockCreated;

    public DragDemoBlockEvent(int _blockIndex, Point _targetPos, Action<BlockView, Transform> _onBlockCreated) : base(EVENT_ID)
    {
        BlockIndex = _blockIndex;
        TargetPos = _targetPos;
        OnBlockCreated = _onBlockCreated;
    }
}
