/*
 * Hooks for block views: one after a rotation, one when blocks that do not fit end the game.
 */
using System.Collections.Generic;

public interface IBlockViewHandler
{
    void OnBlockDidRotate(BlockView _view);
    void OnGameLostByNonfittingBlocks(IList<BlockView> _view);
}
