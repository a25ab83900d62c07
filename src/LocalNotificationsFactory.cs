/*
 * Builds the come-back reminder notifications. The text is the translation of the lemma
 * "local_notif_<id>". The D7 reminder is a format string that also receives the player's best
 * score. Both icon paths are filled only when the Android SDK level is 21 or higher, and are empty
 * strings otherwise.
 */
#region STANDARD USINGS
using System;
#endregion

#region UNITY USINGS
using UnityEngine;
#endregion

#region PROJECT USINGS
using ValleRia.Localization;
using ValleRia.LocalNotifications;
#endregion

/// <summary>
/// Builds the local notifications shown to the player
/// </summary>
public class LocalNotificationsFactory
{
	public SLocalNotification CreateRetentionReminder (DateTime _time, string _notificationID)
	{
		string msg;
		// Only the D7 reminder gets a format argument; every other ID uses its translation as it
		// stands.
		if ( _notificationID == "ComeBackReminderD7" ) {
			msg = GetFormattedMsg (_notificationID, U13BrimenexHelper.Instance.GetBestScore ());
		} else {
			msg = ( "local_notif_" + _notificationID ).Translated (null);
		}
		return CreateNotificationWithMsg (_notificationID, msg, _time);
	}

	private SLocalNotification CreateNotification (string _notificationID, string _lemmaID, DateTime _time)
	{
		return CreateNotificationWithMsg (_notificationID, _lemmaID.Translated (null), _time);
	}

	private SLocalNotification CreateNotificationWithMsg (string _notificationID, string _msg, DateTime _time)
	{
		// The icon check runs once for each icon, so a Java class lookup happens twice per
		// notification.
		return new SLocalNotification (_notificationID, "Unlucky 13", _msg, _time,
			GetImage1Path (ShouldShowCustomIcons), GetImage2Path (ShouldShowCustomIcons));
	}

	private SLocalNotification CreateNotificationPersonalized (string _notificationID, string _playerName, string _lemmaID, DateTime _time)
	{
		return new SLocalNotification (_notificationID, "Unlucky 13", _lemmaID.TranslatedFormatted (_playerName), _time,
			GetImage1Path (ShouldShowCustomIcons), GetImage2Path (ShouldShowCustomIcons));
	}

	private string GetImage1Path (bool _showCustomIcon)
	{
		if ( _showCustomIcon )
			return "small_icon";

		return string.Empty;
	}

	private string GetImage2Path (bool _showCustomIcon)
	{
		if ( _showCustomIcon )
			return "large_icon";

		return string.Empty;
	}

	private string GetFormattedMsg (string _notificationID, object _param)
	{
		return ( "local_notif_" + _notificationID ).TranslatedFormatted (_param);
	}

	/// <summary>
	/// Custom icons are shown from Android API level 21 on
	/// </summary>
	private bool ShouldShowCustomIcons {
		get {
			// Reads Build.VERSION.SDK_INT through the Java bridge and disposes of the class handle
			// afterwards.
			using ( AndroidJavaClass version = new AndroidJavaClass ("android.os.Build$VERSION") ) {
				return version.GetStatic<int> ("SDK_INT") >= 21;
			}
		}
	}
}
