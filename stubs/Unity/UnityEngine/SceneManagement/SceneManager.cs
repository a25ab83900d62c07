// Stand-in for Unity's SceneManager. Scenes are not written, so loading one brings no objects:
// as in Unity the load happens at the start of the next frame, destroys every object not kept
// with DontDestroyOnLoad and raises sceneLoaded with the new scene.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static string s_pendingScene;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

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
            if (sceneLoaded == null) {
                return;
            }
            Scene _scene = new Scene(_name);
            foreach (Action<Scene, LoadSceneMode> _handler in sceneLoaded.GetInvocationList()) {
                try {
                    _handler(_scene, LoadSceneMode.Single);
                }
                catch (Exception e) {
                    Debug.LogException(e);
                }
            }
        }

        internal static void ResetScenes() {
            s_pendingScene = null;
        }
    }
}
