/*
 * Base for board animation handlers. It keeps the AnimatedTileBoard passed at construction and a
 * cycle counter, which subclasses raise through HandleNewCycle and read as CurrentCycle;
 * subclasses supply Start, Stop and Destroy.
 */
using System.Collections.Generic;
using System.Linq;

public abstract class AbstractAnimatedBoardHandler {

  private AnimatedTileBoard m_board;

  private int m_cycles;


  public AbstractAnimatedBoardHandler(AnimatedTileBoard _board) {
    m_board = _board;
    m_cycles = 0;
  }

  public abstract void Start();

  public abstract void Stop();

  public abstract void Destroy();

  protected void HandleNewCycle() {
    ++m_cycles;
  }

  protected AnimatedTileBoard Board { get {
    return m_board;
  } }

  protected int CurrentCycle { get {
    return m_cycles;
  } }

  protected IList<AnimTileView> GetViews(IList<BoardTile> _tiles) {
    return _tiles.ToList().ConvertAll(tile => Board.GetTileView(tile.Pos));
  }

}
