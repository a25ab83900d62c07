/*
 * Picks the board tiles to clear when an extra life is granted. It always takes a centered 2x2
 * block, grown at random to 4 tall or 4 wide when the board is at least 8 by 8. When the game was
 * lost to an oversized color cluster, it also adds random tiles from the largest cluster.
 */
using System;
using System.Collections.Generic;

using ValleRia.Collections;

public class StandardExtraLifeExecutor : IExtraLifeExecutor
{
    public StandardExtraLifeExecutor()
    {
    }

    public IList<BoardTile>     GetTilesToRemove( LoseReason _loseReason, Board _board )
    {
        List<BoardTile> tiles           = new List<BoardTile>();
        GridRect gridRect               = new GridRect( 2, 2 );
        var boardDims                   = _board.Dimensions;

        if( boardDims.height >= 8 && boardDims.width >= 8 )
        {        
            // Values above 0.5 grow the height, and anything else grows the width, giving a 4x2 or
            // a 2x4 block.
            if( ValleRia.Application.ServicesByType.GetService<Random>().NextDouble() > 0.5 )
                gridRect.height += 2;
            else 
                gridRect.width  += 2;
        }

        tiles.AddRange( BoardUtils.GetTilesFromCenter( _board, gridRect ) );

        if( _loseReason == LoseReason.MaxClusterSize )
        {
            BoardTileCluster cluster    = _board.GetLargestColorCluster();
            List<BoardTile> tilesAll    = new List<BoardTile>( cluster.Tiles );
            // A cluster 3 tiles over the limit yields 5 random tiles, the excess plus two more, so
            // it ends below the limit.
            int tilesInExcess           = cluster.Count - ModelConsts.MAX_CLUSTER_SIZE;

            var removeTiles = tilesAll.GetRandom( tilesInExcess + 2, ValleRia.Application.ServicesByType.GetService<Random>() );
            tiles.AddRange( removeTiles );
        }

        return tiles;
    }
}
