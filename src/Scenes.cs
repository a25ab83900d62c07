/*
 * A lazily created singleton in front of a SceneManager built with a MappedSceneNameProvider for
 * "UI Root". It passes navigation, scene-stack and event-dispatch calls through to that manager.
 * GoToScene translates logical names through SceneNameProvider and reports each opened scene to
 * analytics before invoking the caller's callback. LoadSceneAndStartListening moves an event
 * receiver from the current scene to the next one once that scene reports ready.
 */
using ValleRia.Actions;
using ValleRia.Application;
using ValleRia.Events;
using ValleRia.Logging;
using ValleRia.Scenes;
using ValleRia.Unity.Scenes;
using System.Security.AccessControl;

public class Scenes : ISceneManager {
	private static Scenes m_instance;
	private SceneManager m_sceneManager;

	private Scenes () {
		m_sceneManager = new SceneManager (new MappedSceneNameProvider ("UI Root"));
	}

	public static Scenes Instance {
		get {
			if (m_instance == null) {
				m_instance = new Scenes ();
			}
			return m_instance;
		}
	}

	public string 	CurrentLevelName			{ get { return m_sceneManager.CurrentLevelName;		} }
	public string 	PreviousLevelName			{ get { return m_sceneManager.PreviousLevelName;	} }
	public IScene 	CurrentScene				{ get { return m_sceneManager.CurrentScene; 		} }
    public string   CurrentSceneName            { get { IScene scene = m_sceneManager.CurrentScene; return (scene != null) ? scene.Name : null; } }

	public T GetCurrentScene<T>() where T : IScene {
		// Casts the current scene; a scene of another type throws InvalidCastException.
		return (T)CurrentScene;
	}

	public void GoToScene(string _sceneName, System.Action _callback = null) {
		Logger.Info ("Loading scene: " + SceneName.GetPrettyName (_sceneName));
		// The name must be registered in SceneNameProvider, or GetNameFor throws before any load
		// starts.
		m_sceneManager.GoToScene (SceneNameProvider.GetNameFor (_sceneName), () => {
			U13Analytics.Instance.SceneOpened (SceneName.GetPrettyName (_sceneName));
			if (_callback != null) {
				_callback ();
			}
		});
	}

    public void GoToPreviousScene() {
        m_sceneManager.GoToPreviousScene();
    }

	/// <summary>
	/// Unlike GoToScene, the name goes to SceneManager without mapping, so a scene file name is
	/// expected.
	/// </summary>
	public void PushScene(string _sceneFileName, System.Action _callback = null) {
		m_sceneManager.PushScene (_sceneFileName, _callback);
	}

	public void PopScene(System.Action _callback = null) {
		m_sceneManager.PopScene (_callback);
	}

	public void DispatchEventToCurrentScene(Event _event) {
		m_sceneManager.DispatchEventToCurrentScene (_event);
	}

	public void LoadSceneAndStartListening(string _sceneName, IEventReceiver _receiver) {
		if (CurrentScene != null) {
			CurrentScene.RemoveListener (_receiver);
		}

		// The ready handler is registered before navigation so the SceneReady event cannot be
		// missed. It accepts either the logical name or its mapped file name, e.g. "Game" or
		// "GameScene".
		EventReceiver<SceneReady>.ListenOnce (this, (SceneReady ev) => {			
			if (ev.SceneName == _sceneName || ev.SceneName == SceneNameProvider.GetNameFor(_sceneName)) {
				CurrentScene.AddListener(_receiver);
			}
		});
		Instance.GoToScene (_sceneName);
	}

	#region EventDispatcherImpl
	public virtual void AddListener (IEventReceiver _listener) { m_sceneManager.AddListener (_listener); }
	public virtual void AddListener (IEventReceiver _listener, int _priority) { m_sceneManager.AddListener (_listener, _priority); }
	public virtual void RemoveListener (IEventReceiver _listener) { m_sceneManager.RemoveListener (_listener); }
	public virtual bool HasListener (IEventReceiver _listener) { return m_sceneManager.HasListener (_listener); }
	public virtual void DispatchEvent (Event _event) { m_sceneManager.DispatchEvent (_event); }
	#endregion

	#region EventReceiverImpl
	public virtual void notify (Event _ev) { m_sceneManager.notify (_ev); }
	#endregion 

}
