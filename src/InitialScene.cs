/*
 * On Awake, runs a permission check through GooglePlayPermissionMgr with LaunchApp as its
 * callback, which then loads the scene named "PreloaderScene".
 */
using ValleRia.Application;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitialScene : MonoBehaviour
{
    // Use this for initialization
    private void Awake()
    {
        RequirePermissions();
    }

    private void RequirePermissions()
    {
        GooglePlayPermissionMgr permMgr = new GooglePlayPermissionMgr(LaunchApp);
        permMgr.CheckPermissions();
    }

    private void LaunchApp()
    {
        SceneManager.LoadScene("PreloaderScene");
    }
}
