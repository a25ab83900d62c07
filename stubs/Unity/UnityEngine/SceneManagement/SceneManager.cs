// Stand-in for Unity's SceneManager. Scenes are not written, so loading one brings no objects:
// as in Unity the load happens at the start of the next frame, destroys every object not kept
// with DontDestroyOnLoad, makes the scene the active one and raises sceneLoaded. Before any load
// the active scene is an unnamed one.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static Scene s_activeScene = new Scene(string.Empty);
        private static string s_pendingScene;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() {
            return s_activeScene;
        }

        public static void LoadScene(string _sceneName) {
            Debug.Log("SceneManager.LoadScene: " + _sceneName);
            s_pendingScene = _sceneName;
        }

        internal static void LoadPendingScene() {
            if (s_pendingScene == null) {
                return;
            }
            string _name = s_pendingScene;
            s_pendingScene = null;
            foreach (GameObject _go in PlayerLoopRunner.AllGameObjects()) {
                if (!_go.m_destroyed && _go.transform.parent == null && !_go.m_dontDestroyOnLoad) {
                    _go.DestroyNow();
                }
            }
            s_activeScene = new Scene(_name);
            if (sceneLoaded == null) {
                return;
            }
            foreach (Action<Scene, LoadSceneMode> _handler in sceneLoaded.GetInvocationList()) {
                try {
                    _handler(s_activeScene, LoadSceneMode.Single);
                }
                catch (Exception e) {
                    Debug.LogException(e);
                }
            }
        }

        internal static void ResetScenes() {
            s_pendingScene = null;
            s_activeScene = new Scene(string.Empty);
        }
    }
}
