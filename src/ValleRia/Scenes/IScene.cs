using ValleRia.Events;

namespace ValleRia.Scenes
{
  /// <summary>
  /// The script of a loaded scene. The scene manager calls Ready once the scene is loaded and
  /// Cleanup before it leaves it; it listens to the events the scene dispatches and hands events
  /// to the scene through notify.
  /// </summary>
  public interface IScene : IEventDispatcher, IEventReceiver
  {
    string Name { get; }

    void Ready();
    void Cleanup();
  }
}
