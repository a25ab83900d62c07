// Stand-in for Unity's LoadSceneMode: how a scene was loaded (only Single loads happen here).
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }
}
