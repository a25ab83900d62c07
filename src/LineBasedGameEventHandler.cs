/*
 * Handles the line mechanic. After a block is placed it asks the receiver to remove filled lines,
 * optionally only lines of one color. The other callbacks do nothing.
 */
using System.Collections.Generic;
using ValleRia.Events;

public class LineBasedGameEventHandler : AbstractGameEventHandler
{
    private bool m_requireSameColor;
    private MaxClusterSizeCalculationPolicy m_policy;
    public LineBasedGameEventHandler(IEventReceiver _receiver, bool _requireSameColor,
                                     MaxClusterSizeCalculationPolicy _policy = MaxClusterSizeCalculationPolicy.CalculateAfterLinesAreRemoved) : base(_receiver)
    {
        m_requireSameColor = _requireSameColor;
        m_policy = _policy;
    }

    public override void HandleBlockPlacedOnBoard(Block _block, Point _pos, Board _board, LoseReason _loseReason)
    {
        // When the max cluster size is checked before lines are removed and this placement already
        // lost on MaxClusterSize, no removal is requested. The board then stays as it was when the
        // loss was found.
        if (m_policy == MaxClusterSizeCalculationPolicy.CalculateBeforeLinesAreRemoved &&
            _loseReason == LoseReason.MaxClusterSize)
        {
            return;
        }
        // The color rule fixed at construction travels in the event, so the receiver decides which
        // lines count as filled.
        DispatchEvent(new RemoveFilledLinesEvent(m_requireSameColor));
    }

    public override void HandleLinesWillBeRemoved(IList<LineInfo> _lines) {}
    
    public override void HandleLinesWereRemoved(IList<LineInfo> _lines) {}

    public override void HandleBoardTilePressed(Point _pos) {}
}
