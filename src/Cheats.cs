/// <summary>
/// Picks a parameter for the cheat and passes it to the view model: variation 1 adds one removed
/// line and any other variation adds five, while unlisted methods pass null.
/// </summary>
public static class Cheats
{
    public static void ApplyCheat(CheatMethod _method, GameSceneViewModel _viewModel, int _variation = 1)
    {
        object param = null;

        switch (_method) {

            case CheatMethod.IncreaseRemovedLines:
                param = _variation == 1 ? 1 : 5;
                break;

            case CheatMethod.FillBoard:
                param = 0.5f;
                break;

            case CheatMethod.BreakLargestCluster:
                param = 5;
                break;

        }

        _viewModel.ApplyCheat(_method, param);
    }
}
