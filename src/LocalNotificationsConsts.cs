/*
 * Holds the reminder IDs and their delays in days as parallel lists. Index i of DayReminderIDs
 * goes with index i of DayReminderDays, so D7 pairs with 7. Each property access builds a new
 * list.
 */
#region STANDARD USINGS
using System.Collections.Generic;
#endregion

/// <summary>
/// Ids and days of the come back reminders
/// </summary>
public static class LocalNotificationsConsts
{
	public const string COME_BACK_REMINDER_D1 = "ComeBackReminderD1";
	public const string COME_BACK_REMINDER_D7 = "ComeBackReminderD7";
	public const string COME_BACK_REMINDER_D14 = "ComeBackReminderD14";
	public const string COME_BACK_REMINDER_D30 = "ComeBackReminderD30";

	public static List<string> DayReminderIDs {
		get {
			return new List<string> () {
				COME_BACK_REMINDER_D1,
				COME_BACK_REMINDER_D7,
				COME_BACK_REMINDER_D14,
				COME_BACK_REMINDER_D30
			};
		}
	}

	public static List<int> DayReminderDays {
		get {
			return new List<int> () { 1, 7, 14, 30 };
		}
	}
}
