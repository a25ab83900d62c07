/*
 * Maps between the four come-back reminder IDs and the fixed integers 1 to 4 that the notification
 * service uses. An unknown string gives -1, and an unknown integer gives null.
 */
#region STANDARD USINGS
using System;
using System.Collections.Generic;
#endregion

#region PROJECT USINGS
using ValleRia.LocalNotifications;
#endregion

/// <summary>
/// Maps local notification ids to the integer ids used by the platform
/// </summary>
public class LocalNotificationIdProvider : ILocalNotificationIdProvider
{
	#region FIELDS
	private IDictionary<string, int> m_idMap = new Dictionary<string, int> ();
	#endregion

	public LocalNotificationIdProvider ()
	{
		m_idMap ["ComeBackReminderD1"] = 1;
		m_idMap ["ComeBackReminderD7"] = 2;
		m_idMap ["ComeBackReminderD14"] = 3;
		m_idMap ["ComeBackReminderD30"] = 4;
	}

	public int NotificationIDToIntegerID (string _notificationID)
	{
		if ( m_idMap.ContainsKey (_notificationID) )
			return m_idMap [_notificationID];

		return -1;
	}

	/// <summary>
	/// Looks up the reverse direction by scanning every entry, which is cheap for four entries.
	/// </summary>
	public string IntegerIDToNotificationID (int _id)
	{
		foreach ( var item in m_idMap ) {
			if ( item.Value.Equals (_id) )
				return item.Key;
		}
		return null;
	}
}
