using ValleRia.Events;

namespace ValleRia.Scenes
{
  /// <summary>
  /// Dispatched by the scene manager when a scene has loaded and its IScene (if it has one) is
  /// ready. SceneName is the name the scene was loaded by.
  /// </summary>
  public class SceneReady : Event
  {
    public const string EVENT_ID = "SceneReady";

    public readonly string SceneName;

    public SceneReady(string _sceneName) : base(EVENT_ID)
    {
      SceneName = _sceneName;
    }
  }
}
