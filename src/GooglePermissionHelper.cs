/*
 * Runs the Android external-storage write permission flow used before expansion-file downloads and
 * reports the outcome through the callbacks given to CheckOBBPermission. Those callbacks are kept
 * in static fields so the asynchronous result handler can reach them. A granted permission goes
 * straight to success. Otherwise the system rationale flag and a count of earlier requests decide
 * between showing the rationale, asking the system, or reporting never-ask-again. After a
 * rationale has been shown, ContinueAfterOBBRationale sends the request.
 */
using Prime31;
using ValleRia.Actions;

public static class GooglePermissionHelper
{
    private const string PERMISSION = "android.permission.WRITE_EXTERNAL_STORAGE";
    private const int REQUEST_CODE = 778899;

    private static IAction s_onOBBSuccess = null;
    private static IAction s_onOBBFailure = null;
    private static IAction s_onNeverAskAgain = null;

    /// <summary>
    /// Counts the requests sent since this static class was initialised; a count of zero together
    /// with a false rationale flag is read as never having been asked.
    /// </summary>
    private static int s_timesRequestedOBBPerm = 0;

    public static void CheckOBBPermission(IAction _onSuccess, IAction _onFailure, IAction _onShowRationale, IAction _onNeverAskAgain)
    {
        s_onOBBSuccess = _onSuccess;
        s_onOBBFailure = _onFailure;
        s_onNeverAskAgain = _onNeverAskAgain;

        bool hasPermission = HasPermission();

        UnityEngine.Debug.Log(" ## hasPermission: " + hasPermission);

        if (hasPermission)
        {
            s_onOBBSuccess.Execute();
        }
        else
        {
            bool showRationale = EtceteraAndroid.shouldShowRequestPermissionRationale(PERMISSION);
            if (showRationale)
            {
                UnityEngine.Debug.Log(" ## shouldShowRequestPermissionRationale: true");

                // need to show rationale
                _onShowRationale.Execute();
            }
            else
            {
                UnityEngine.Debug.Log(" ## shouldShowRequestPermissionRationale: false, s_timesRequestedOBBPerm=" + s_timesRequestedOBBPerm);

                // first time requesting Permission
                if (s_timesRequestedOBBPerm == 0)
                {
                    RequestExternalStoragePermission();
                }
                else
                {
                    // Permission denied with checking "Never ask again"
                    s_onNeverAskAgain.Execute();
                }
            }
        }
    }

    public static bool HasPermission()
    {
        return EtceteraAndroid.checkSelfPermission(PERMISSION);
    }

    public static void ContinueAfterOBBRationale()
    {
        RequestExternalStoragePermission();
    }

    private static void RequestExternalStoragePermission()
    {
        s_timesRequestedOBBPerm++;

        // Removing the handler before adding it keeps exactly one subscription however many
        // requests are made, so each result fires the callbacks only once.
        EtceteraAndroidManager.onRequestPermissionsResultEvent -= HandlePermissionResult;
        EtceteraAndroidManager.onRequestPermissionsResultEvent += HandlePermissionResult;

        EtceteraAndroid.requestPermissions(new string[] { PERMISSION }, REQUEST_CODE);
    }

    private static void HandlePermissionResult(EtceteraAndroidManager.PermissionsResult _result)
    {
        // Results with any other request code belong to other permission requests and are ignored.
        if (_result.requestCode == REQUEST_CODE)
        {
            // Only one permission is requested, so the first grant result decides; an empty
            // permissions array counts as denied.
            bool granted = (_result.permissions.Length > 0 && _result.grantResults[0]);

            // already accepted, we can continue with downloading expansion files
            if (granted)
            {
                s_onOBBSuccess.Execute();
            }
            else
            {
                // After a denial, the rationale flag separates the two cases: false means the
                // system will not show the dialog again.
                bool canRequestAgain = EtceteraAndroid.shouldShowRequestPermissionRationale(PERMISSION);

                // denied with "Never ask again"
                if (!canRequestAgain)
                {
                    s_onNeverAskAgain.Execute();
                }
                else // denied the permission, will ask again when the users open the app
                {
                    s_onOBBFailure.Execute();
                }
            }
        }
    }
}
