/*
 * Ignores block rotations and game-loss events, leaving views untouched.
 */
using System.Collections.Generic;
public class NOOPBlockViewHandler : IBlockViewHandler
{
    public void OnBlockDidRotate(BlockView _view) {}

    public void OnGameLostByNonfittingBlocks(IList<BlockView> _view) {}
}
