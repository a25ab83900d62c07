/// <summary>
/// Loads resources in one call that returns nothing, so completion is not reported here.
/// </summary>
public interface IResourceLoader
{
    void LoadResources();
}
