/*
 * Schedules the four come-back reminders at fixed times counted from the day of first launch, not
 * from the current day. For each reminder, any earlier copy is removed first and a new one is
 * built by the factory, so repeated calls replace notifications instead of adding duplicates. If
 * the service passed in is null, scheduling and removing do nothing, but the factory is still
 * called for each reminder.
 */
#region STANDARD USINGS
using System;
#endregion

#region PROJECT USINGS
using ValleRia.Core;
using ValleRia.Games.Flags;
using ValleRia.LocalNotifications;
using ValleRia.Utils.Date;
#endregion

/// <summary>
/// Schedules the come back reminders
/// </summary>
public class LocalNotificationsManager
{
	#region STATIC
	private const string kStandardRetentionNotificationsScheduled = "standard_retention_notifications_scheduled";
	#endregion

	#region FIELDS
	private ILocalNotificationService m_notificationsService;
	private LocalNotificationsFactory m_notificationsFactory;
	#endregion

	public LocalNotificationsManager (ILocalNotificationService _notificationsService, LocalNotificationsFactory _notificationsFactory, ILocalNotificationIdProvider _idProvider)
	{
		m_notificationsService = _notificationsService;
		m_notificationsFactory = _notificationsFactory;
		// The ID provider is given to the service here, so its integer mapping is in place before
		// anything is scheduled.
		if ( m_notificationsService != null ) {
			m_notificationsService.LocalNotificationIdProvider = _idProvider;
		}
	}

	public void ScheduleRetentionReminders ()
	{
		SWLogger.Info ("LocalNotificationsManager::ScheduleRetentionReminders()");

		// 10.5 hours after the start of a day means 10:30.
		double hourOfDay = 10.5;
		for ( int i = 0; i < LocalNotificationsConsts.DayReminderIDs.Count; i++ ) {
			string id = LocalNotificationsConsts.DayReminderIDs [i];
			int days = LocalNotificationsConsts.DayReminderDays [i];
			// If first launch was on day X, the D7 reminder fires at the start of X plus 7 days
			// plus 10.5 hours, so at 10:30 a week later.
			ScheduleStandardRetentionNotification (id, DateFromDayStartAtFirstLaunch (days, hourOfDay));
		}
	}

	private void ScheduleNotification (SLocalNotification _notification)
	{
		if ( m_notificationsService != null ) {
			m_notificationsService.ScheduleLocalNotification (_notification);
			SWLogger.Info (string.Format ("Scheduling Local notification: {0}", _notification));
		}
	}

	private void UnscheduleNotification (string _id)
	{
		if ( m_notificationsService != null ) {
			SWLogger.Info (string.Format ("Unscheduling Local notification: {0}", _id));
			m_notificationsService.RemoveScheduledLocalNotifications (_id);
		}
	}

	private void ScheduleStandardRetentionNotification (string _id, DateTime _date)
	{
		// Removes the old copy before scheduling, so calling this again replaces the reminder
		// instead of stacking a second one.
		UnscheduleNotification (_id);
		ScheduleNotification (m_notificationsFactory.CreateRetentionReminder (_date, _id));
	}

	private DateTime DateFromDayStart (double _days, double _hours, DateTime _relativeTo)
	{
		// Works from the start of the reference day, so the time of day of the reference date does
		// not shift the result.
		return DateUtils.GetStartOfDay (_relativeTo) + TimeSpan.FromDays (_days) + TimeSpan.FromHours (_hours);
	}

	private DateTime DateFromDayStart (double _days, double _hours)
	{
		return DateFromDayStart (_days, _hours, DateTime.Now);
	}

	private DateTime DateFromDayStartAtFirstLaunch (double _days, double _hours)
	{
		return DateFromDayStart (_days, _hours, SW.AppHelper.FirstLaunchDate);
	}

	private IFlagMgr FlagMgr {
		get {
			return ValleRia.Application.ServicesByType.GetService<IPerDeviceFlagMgr> ();
		}
	}
}
