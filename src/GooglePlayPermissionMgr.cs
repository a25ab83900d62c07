/*
 * Runs the Android external-storage permission flow and reports the outcome through a callback and
 * a static result string. CheckPermissions hands four callbacks to GooglePermissionHelper, which
 * calls one depending on the permission state. Granted records "allowed" and runs the callback. A
 * missing permission shows an alert and checks again, and a rationale shows an alert before
 * continuing the helper's request. "Never ask again" either re-prompts toward the app settings
 * screen or proceeds with "denied". The settings path waits for the app to return to the
 * foreground, rechecks after one second, and prompts again if access is still missing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ValleRia.Actions;
using ValleRia.Alerts;
using ValleRia.Events;
using ValleRia.Unity;
using ValleRia.Unity.Actions;
using ValleRia.Application.AppStateChange;
using ValleRia.Application.AppStateChange.Events;
using Dranorex.Android;

public static class GooglePlayPermissionResults {
	/// <summary>
	/// Holds "allowed" or "denied" once the flow finishes; it stays null before that.
	/// </summary>
	public static string StorageResult { get; set; }
}

public class GooglePlayPermissionMgr {

	private enum MessageState
	{
		None = 0,
		ExplainingExtStoragePermission = 1,
		DownloadRequired = 2
	}

	/// <summary>
	/// Decides the never-ask-again branch; when false, its default, the game continues without the
	/// permission.
	/// </summary>
	private bool m_isPermissionEssential;
	/// <summary>
	/// Invoked on both the granted and the proceed-without-permission outcomes, so it means
	/// "continue" rather than strictly "granted".
	/// </summary>
	private Action m_onPermissionGranted;
	private MessageState m_currentState;
	private NativeAlertsUI m_nativeAlerts;
	
	public GooglePlayPermissionMgr(Action _onPermissionGranted) {
		m_onPermissionGranted = _onPermissionGranted;
		m_currentState = MessageState.None;
		m_nativeAlerts = new NativeAlertsUI();
		UnityActions.Init();
	}
	
	public void CheckPermissions() {
		GooglePermissionHelper.CheckOBBPermission(new DelegateAction(HandlePermissionGranted),
		                                          new DelegateAction(HandleMissingPermission), 
		                                          new DelegateAction(HandleShowRationale),
		                                          new DelegateAction(OnNeverAskAgain));
	}
	
	private void OpenAppSettings() {
		Debug.Log("OpenAppSettings");
		UnityAppStateChangeHelper stateChangeHelper = UnityAppStateChangeHelper.Instance;
		// Declared before assignment so the lambda can refer to its own receiver and unregister
		// it.
		EventReceiver<AppStateUpdate> receiver = null;
		receiver = new EventReceiver<AppStateUpdate>((AppStateUpdate ev)=>{
			Debug.Log("AppStateUpdate event arrived: " + ev);
			// Only the return to the foreground counts. The listener removes itself there so a
			// later foreground event does not trigger another check.
			if (ev.Status==AppStateChangeStatus.DidEnterForeground) {
				// user came back from grabbing permissions
				stateChangeHelper.RemoveListener(receiver);
				DelayedActions.Execute(ScheduleCheckAppSettingsResult, TimeSpan.FromSeconds(1));				
			}
		});
		stateChangeHelper.AddListener(receiver);
		
		// Opens this app's details page in the system settings so the user can grant the
		// permission by hand.
		ActivityStarter.StartActivity("android.settings.APPLICATION_DETAILS_SETTINGS", new List<int>() {1 << 28 /*FLAG_ACTIVITY_NEW_TASK*/ 
			, 1 << 30  /*FLAG_ACTIVITY_NO_HISTORY*/ 
			, 1 << 23 /*FLAG_ACTIVITY_EXCLUDE_FROM_RECENTS*/ 
		});
	}
	
	private void ScheduleCheckAppSettingsResult() {
		Debug.Log("HasPermission()="+GooglePermissionHelper.HasPermission()); 
		// A still-missing permission loops back to the Settings/Dismiss prompt, which can reopen
		// the settings.
		if (GooglePermissionHelper.HasPermission())
		{
			HandlePermissionGranted();
		}
		else
		{
			Debug.Log("No permission yet, will prompt for settings");
			HandleAskForPermission();
		}
	}
	#region MessageFlow
	
	private void HandleMissingPermission() {
		Debug.Log("HandleMissingPermission: Unluky 13 requires the WRITE_EXTERNAL_STORAGE permission for best performance");


		// Closing the alert restarts the whole check, so the flow repeats until the helper reports
		// another state.
		EventReceiver<AlertClosed>.ListenOnce(m_nativeAlerts,(AlertClosed _event)=>{
			CheckPermissions();
		});
		
		m_nativeAlerts.ShowOKAlert("Missing permission for best performance",
		                           "Unluky 13 requests your permission to write to the external device storage, so that it can save game files.",
		                           "OK");
	}
	
	private void HandleShowRationale() {
		Debug.Log("HandleShowRationale");
		EventReceiver<AlertClosed>.ListenOnce(m_nativeAlerts,(AlertClosed _event)=>{
			// Once the rationale is acknowledged, the helper continues its own permission request.
			GooglePermissionHelper.ContinueAfterOBBRationale();
		});
		
		m_nativeAlerts.ShowOKAlert("WRITE_EXTERNAL_STORAGE Permission request",
		                           "We ask for this permission so that files won't take up precious internal device space. Denying permission will force the game to save some of its files in the internal storage.",
		                           "GOT IT!");
	}
	
	private void HandleAskForPermission() {
		EventReceiver<AlertClosed>.ListenOnce(m_nativeAlerts,(AlertClosed _event)=>{
			// The affirmative button is "Settings"; "Dismiss" quits the application.
			if (_event.IsAffirmative())
			{
				OpenAppSettings();
			}
			else {
				Application.Quit();
			}
		});
		
		m_nativeAlerts.ShowOKCancelAlert("Missing permission",
		                                 "Unluky 13 asks for device storage permission so it can access critical game files. If you do not grant access, it will be unable to load.",
		                                 "Settings",
		                                 "Dismiss");
	}
	
	private void HandlePermissionGranted()
	{
		Debug.Log ("*** Permission granted, proceeding ***");
		// Written before the callback so the callback's code can already read the result.
		GooglePlayPermissionResults.StorageResult = "allowed";
		m_onPermissionGranted();
	}
	
	private void ProceedWithoutPermission()
	{
		Debug.Log ("*** Permission not granted, proceeding anyway ***");
		GooglePlayPermissionResults.StorageResult = "denied";
		m_onPermissionGranted();
	}

	private void OnNeverAskAgain()
	{
		Debug.Log ("*** Is permission absolutely essential? " + m_isPermissionEssential);
		if (m_isPermissionEssential)
		{
			HandleAskForPermission();
		}
		else
		{
			ProceedWithoutPermission();
		}
	}
	#endregion
}
