/// <summary>
/// One source for a game's configured parts: rules, progress, board, block and color factories,
/// scoring, lose checks and view handlers; the event handler needs the Game, and the view updater
/// needs a root Transform.
/// </summary>
public interface IConfigFactory
{
    IGameRuleParams GetRuleParams();
    GameProgressMgr GetProgressMgr();
    IBoardProgressManager GetBoardProgressManager();
    IGameEventHandler GetEventHandler(Game _game);
    Board GetBoard();
    IBlockFactory GetBlockFactory();
    IColorFactory GetColorFactory();
    IScoreCalculator GetScoreCalculator();
    ILoseConditionChecker GetLoseCondition();
    IBoardViewUpdater GetBoardViewUpdater(UnityEngine.Transform _root);
    IBlockViewHandler GetBlockViewHandler();
}
