/// <summary>
/// Records the app's current loading state.
/// </summary>
public interface IAppInitStateStorage
{
    void SetState(AppLoadingState _state);
}
