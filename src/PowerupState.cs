/*
 * Holds the power-up part of a savegame, which is the extra lives left and the swap methods
 * already used, both freely settable.
 */
using System.Collections.Generic;

public class PowerupState : IPowerUpState
{
  private int m_extraLivesAvailable;
  private IList<BlockSwapPurchaseMgr.Method> m_swapBlocksUsedMethods;

  public PowerupState(int _extraLivesAvailable, IList<BlockSwapPurchaseMgr.Method> _swapBlocksUsedMethods)
  {
    m_extraLivesAvailable = _extraLivesAvailable;
    // The list is stored by reference, so later changes to the caller's list show up here.
    m_swapBlocksUsedMethods = _swapBlocksUsedMethods;
  }

  public PowerupState() : this(0,new List<BlockSwapPurchaseMgr.Method>())
  {
  }

  public int ExtraLivesAvailable
  {
    get { return m_extraLivesAvailable; }
    set { m_extraLivesAvailable = value; }
  }

  public IList<BlockSwapPurchaseMgr.Method> SwapBlocksUsedMethods
  {
    get { return m_swapBlocksUsedMethods; }
    set { m_swapBlocksUsedMethods = value; }
  }
}
