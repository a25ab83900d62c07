using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using ValleRia.Events;
using ValleRia.Logging;
using ValleRia.Scenes;
using EngineSceneManager = UnityEngine.SceneManagement.SceneManager;

namespace ValleRia.Unity.Scenes
{
  /// <summary>
  /// Changes scenes through the engine's SceneManager. When a scene has loaded it looks for the
  /// root object the name provider gives for it (e.g. "UI Root"), takes the IScene below it as
  /// the current scene, calls its Ready and listens to it, then dispatches SceneReady and runs the
  /// caller's callback. Every event the current scene dispatches goes on to this manager's
  /// listeners. A scene without such an object is still loaded and reported, with no current
  /// scene. PushScene remembers the scene it leaves, PopScene goes back to it.
  /// </summary>
  public class SceneManager : EventDispatcher, ISceneManager
  {
    private MappedSceneNameProvider m_rootNames;
    private Stack<string> m_pushedScenes;
    private Action m_onLoaded;

    public SceneManager(MappedSceneNameProvider _rootNames)
    {
      m_rootNames = _rootNames;
      m_pushedScenes = new Stack<string>();
      EngineSceneManager.sceneLoaded += OnSceneLoaded;
    }

    public string CurrentLevelName { get; private set; }
    public string PreviousLevelName { get; private set; }
    public IScene CurrentScene { get; private set; }

    public void GoToScene(string _sceneName, Action _callback)
    {
      LoadScene(_sceneName, _callback);
    }

    public void GoToPreviousScene()
    {
      LoadScene(PreviousLevelName, null);
    }

    public void PushScene(string _sceneName, Action _callback)
    {
      m_pushedScenes.Push(CurrentLevelName);
      LoadScene(_sceneName, _callback);
    }

    public void PopScene(Action _callback)
    {
      LoadScene(m_pushedScenes.Pop(), _callback);
    }

    public void DispatchEventToCurrentScene(Event _event)
    {
      if (CurrentScene == null)
      {
        Logger.Warning("No current scene to receive " + _event.type + " (level " + CurrentLevelName + ")");
        return;
      }
      CurrentScene.notify(_event);
    }

    public void notify(Event _event)
    {
      DispatchEvent(_event);
    }

    private void LoadScene(string _sceneName, Action _callback)
    {
      if (CurrentScene != null)
      {
        CurrentScene.RemoveListener(this);
        CurrentScene.Cleanup();
        CurrentScene = null;
      }
      PreviousLevelName = CurrentLevelName;
      CurrentLevelName = _sceneName;
      m_onLoaded = _callback;
      EngineSceneManager.LoadScene(_sceneName);
    }

    private void OnSceneLoaded(Scene _scene, LoadSceneMode _mode)
    {
      CurrentScene = FindScene(m_rootNames.GetRootNameFor(_scene.name));
      if (CurrentScene != null)
      {
        CurrentScene.Ready();
        CurrentScene.AddListener(this);
      }
      else
      {
        Logger.Warning("Scene " + _scene.name + " has no IScene under its root object");
      }

      DispatchEvent(new SceneReady(_scene.name));

      Action callback = m_onLoaded;
      m_onLoaded = null;
      if (callback != null)
      {
        callback();
      }
    }

    private static IScene FindScene(string _rootName)
    {
      GameObject root = GameObject.Find(_rootName);
      return root != null ? root.GetComponentInChildren<IScene>() : null;
    }
  }
}
