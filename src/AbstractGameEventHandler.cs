/*
 * Base for rule handlers that turn board actions into dispatched events. The receiver given at
 * construction becomes a listener right away, so it gets every event a subclass dispatches.
 */
using System.Collections.Generic;
using ValleRia.Events;

public abstract class AbstractGameEventHandler : EventDispatcher, IGameEventHandler
{
    private IEventReceiver m_eventReceiver;
    
    public AbstractGameEventHandler(IEventReceiver _receiver)
    {
        m_eventReceiver = _receiver;
        AddListener(m_eventReceiver);
    }

    public abstract void HandleBlockPlacedOnBoard(Block _block, Point _pos, Board _board, LoseReason _loseReason);

    public abstract void HandleBoardTilePressed(Point _pos);

    public abstract void HandleLinesWillBeRemoved(IList<LineInfo> _lines);

    public abstract void HandleLinesWereRemoved(IList<LineInfo> _lines);
}
