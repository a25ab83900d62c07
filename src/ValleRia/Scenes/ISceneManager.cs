using System;
using ValleRia.Events;

namespace ValleRia.Scenes
{
  /// <summary>
  /// Changes scenes by name and keeps the current one. Its listeners receive SceneReady after each
  /// load and every event the current scene dispatches.
  /// </summary>
  public interface ISceneManager : IEventDispatcher, IEventReceiver
  {
    string CurrentLevelName { get; }
    string PreviousLevelName { get; }
    IScene CurrentScene { get; }

    void GoToScene(string _sceneName, Action _callback);
    void GoToPreviousScene();
    void PushScene(string _sceneName, Action _callback);
    void PopScene(Action _callback);
    void DispatchEventToCurrentScene(Event _event);
  }
}
