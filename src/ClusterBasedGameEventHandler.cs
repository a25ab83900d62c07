/*
 * Handles the cluster mechanic. Only a tile press does anything: it dispatches an
 * EmptyClusterEvent for the pressed point. Block placement and line removal are ignored.
 */
using ValleRia.Events;
using System.Collections.Generic;

public class ClusterBasedGameEventHandler : AbstractGameEventHandler
{
    public ClusterBasedGameEventHandler(IEventReceiver _receiver) : base(_receiver) {}
    
    public override void HandleBlockPlacedOnBoard(Block _block, Point _pos, Board _board, LoseReason _loseReason) {}

    public override void HandleLinesWillBeRemoved(IList<LineInfo> _lines) {}

    public override void HandleLinesWereRemoved(IList<LineInfo> _lines) {}
    
    public override void HandleBoardTilePressed(Point _pos)
    {
        DispatchEvent(new EmptyClusterEvent(_pos));
    }
}
