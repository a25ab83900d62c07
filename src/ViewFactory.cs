/*
 * Static helpers that create view prefabs loaded from ResourceCache by a 'prefab:' key. Each one
 * adds the prefab as a child of the given parent with NGUITools.AddChild, gets the view component,
 * initializes it and names the object. The tile, animated tile and animated board helpers use
 * GetResource<GameObject>, while the others use GetGameObj.
 */
using UnityEngine;

public static class ViewFactory
{
    public static BoardView CreateBoardView(Board _board, IBoardViewUpdater _boardUpdater, Transform _parent, int _depthOffset = 0)
    {
        GameObject obj = NGUITools.AddChild(_parent.gameObject, ResourceCache.GetGameObj("prefab:board"));
        var view = obj.GetComponent<BoardView>();
        // The depth offset is passed straight to the view and is 0 unless the caller sets it.
        view.Init(_board, _boardUpdater, _depthOffset);
        obj.name = "Board";

        return view;
    }

    public static BlockView CreateBlockView(Block _block, IBlockViewHandler _handler, bool _showSpaces, bool _showClusterNum, bool _allowRotation, Transform _parent)
    {
        GameObject obj = NGUITools.AddChild(_parent.gameObject, ResourceCache.GetGameObj("prefab:block"));
        var view = obj.GetComponent<BlockView>();
        view.Init(_block, _handler, _showSpaces, _showClusterNum, _allowRotation);
        obj.name = "Block";

        return view;
    }

    public static TileView CreateTileView(BoardTile _tile, Transform _parent)
    {
        var obj = ResourceCache.GetResource<GameObject>("prefab:tile");
        GameObject tileObj = NGUITools.AddChild(_parent.gameObject, obj);
        // The name encodes the tile coordinates. For example, X=3 and Y=5 give "tile3_5".
        tileObj.name = "tile" + _tile.X + "_" + _tile.Y;

        var tileDisp = tileObj.GetComponent<TileView>();
        // The view gets its content and its grid position separately, through two calls.
        tileDisp.SetTile(_tile.TileObj);
        tileDisp.SetPos(new Point(_tile.X, _tile.Y));

        return tileDisp;
    }

    public static BonusMessage CreateScoreBonus(BonusInfo _bonus, Transform _parent)
    {
        GameObject obj = NGUITools.AddChild(_parent.gameObject, ResourceCache.GetGameObj("prefab:score_bonus"));
        var bonus = obj.GetComponent<BonusMessage>();
        bonus.Init(_bonus);
        // The bonus type is added to the name, so several bonus messages under one parent can be
        // told apart.
        obj.name = "ScoreBonus:" + _bonus.BonusType;

        return bonus;
    }

    public static ShareScreenshot CreateShareScreenshot(BoardView _boardView, int _score, Transform _parent)
    {
        GameObject obj = NGUITools.AddChild(_parent.gameObject, ResourceCache.GetGameObj("prefab:share_screenshot"));
        var ss = obj.GetComponent<ShareScreenshot>();
        // The view is initialized with the board view and score it will display. ShareImageFactory
        // later moves and destroys the returned object.
        ss.Init(_boardView, _score);
        obj.name = "ShareScreenshot";

        return ss;
    }

    public static GameObject CreateAnimTileDisplay(string _name, Transform _parent)
    {
        // Only the instantiated object is returned, with no component set up, so the caller must
        // configure it.
        var obj = ResourceCache.GetResource<GameObject>("prefab:anim_tile_board");
        var go = NGUITools.AddChild(_parent.gameObject, obj);
        go.name = _name;

        return go;
    }
    public static AnimTileView CreateAnimTileView(TileBaseType _type, Point _pos, float _height, Transform _parent)
    {
        var obj = ResourceCache.GetResource<GameObject>("prefab:anim_tile");
        GameObject animTileObj = NGUITools.AddChild(_parent.gameObject, obj);
        // This uses the same naming pattern as CreateTileView, so an animated tile and a board
        // tile at the same point get the same name.
        animTileObj.name = "tile" + _pos.x + "_" + _pos.y;

        var animTileView = animTileObj.GetComponent<AnimTileView>();
        // Only the tile type and height reach the view. The position is used only for the object
        // name.
        animTileView.Init(_type, _height);

        return animTileView;
    }
}
