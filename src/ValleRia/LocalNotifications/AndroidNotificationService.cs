/*
 * Local notifications on Android, through the app's Java notifications plug-in: a notification is
 * scheduled under its platform integer ID (from the ID provider) with its delay from now, and the
 * IDs of the scheduled ones are kept in NotificationIdsStorage so they can be cancelled after a
 * restart. When the app starts or comes back to the foreground, the plug-in tells which
 * notification the user tapped to open it; that one is dispatched as a NotificationReceivedEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ValleRia.Application.AppStateChange;
using ValleRia.Application.AppStateChange.Events;
using ValleRia.Events;
using ValleRia.Notifications;
using Event = ValleRia.Events.Event;
using Logger = ValleRia.Logging.Logger;

namespace ValleRia.LocalNotifications
{
    /// <summary>
    /// Calls static methods of the Java plug-in class for each request, and registers with the app
    /// state helper so that taps made while the app was in the background are picked up when it
    /// returns.
    /// </summary>
    public class AndroidNotificationService : EventDispatcher, ILocalNotificationService, IEventReceiver
    {
        private const string kPluginClass = "com.valleria.notifications.LocalNotificationsPlugin";
        /// <summary>
        /// What the ID provider returns for an unknown notification ID, which makes IntegerID fall
        /// back to a hash.
        /// </summary>
        private const int kNoNotification = -1;

        /// <summary>
        /// Persistent map from notification ID to the integer ID it was scheduled under, so a later
        /// cancel uses that same integer ID.
        /// </summary>
        private readonly NotificationIdsStorage m_idsStorage;
        private ILocalNotificationIdProvider m_idProvider;

        /// <summary>
        /// With a null helper, nothing reports a return to the foreground, so taps are checked only
        /// when the provider is set or on RegisterForNotifications.
        /// </summary>
        public AndroidNotificationService(NotificationIdsStorage _idsStorage, AbstractAppStateChangeHelper _appStateHelper)
        {
            m_idsStorage = _idsStorage;
            if (_appStateHelper != null)
            {
                _appStateHelper.AddListener(this);
            }
        }

        public ILocalNotificationIdProvider LocalNotificationIdProvider
        {
            get { return m_idProvider; }
            set
            {
                m_idProvider = value;
                // A tap that launched the app can only be mapped back to a notification ID once a
                // provider exists, so it is checked here.
                CheckTappedNotification();
            }
        }

        public void RegisterForNotifications()
        {
            // Android needs no permission prompt for local notifications.
            Logger.Info(this + " RegisterForNotifications()");
            CheckTappedNotification();
        }

        public void ShowLocalNotification(SLocalNotification _notif)
        {
            CallPlugin("showNotification", IntegerID(_notif.ID), _notif.Title, _notif.Message, _notif.SmallIcon, _notif.LargeIcon);
        }

        public void ScheduleLocalNotification(SLocalNotification _notif)
        {
            int id = IntegerID(_notif.ID);
            // A date in the past is clamped to a delay of 0 rather than a negative one; a date 90
            // seconds ahead gives 90000.
            long delayMillis = Math.Max(0L, (long)(_notif.Date - DateTime.Now).TotalMilliseconds);
            CallPlugin("scheduleNotification", id, _notif.Title, _notif.Message, delayMillis, _notif.SmallIcon, _notif.LargeIcon);
            // Stored only after the plug-in call, so if that call throws, no ID is recorded.
            m_idsStorage.Add(_notif.ID, id);
        }

        public void UpdateLocalNotification(SLocalNotification _notif)
        {
            // Removing first drops the old schedule and its stored ID before the new one is
            // recorded.
            RemoveScheduledLocalNotifications(_notif.ID);
            ScheduleLocalNotification(_notif);
        }

        public void RemoveAllScheduledLocalNotifications()
        {
            // The values are copied into a list first, and the storage is cleared only after every
            // cancel call.
            foreach (int id in new List<int>(m_idsStorage.ActiveNotificationIds.Values))
            {
                CallPlugin("cancelNotification", id);
            }
            m_idsStorage.ClearAll();
        }

        public void RemoveScheduledLocalNotifications(string _id)
        {
            int id;
            // An ID missing from storage is cancelled under the integer ID IntegerID computes for
            // it now.
            if (!m_idsStorage.ActiveNotificationIds.TryGetValue(_id, out id))
            {
                id = IntegerID(_id);
            }
            CallPlugin("cancelNotification", id);
            m_idsStorage.Remove(_id);
        }

        public void notify(Event _event)
        {
            AppStateUpdate update = _event as AppStateUpdate;
            // Other events and other app states are ignored.
            if (update != null && update.Status == AppStateChangeStatus.DidEnterForeground)
            {
                CheckTappedNotification();
            }
        }

        private void CheckTappedNotification()
        {
            // Without a provider, the pending tap is left unread and uncleared in the plug-in for
            // a later check.
            if (m_idProvider == null)
            {
                return;
            }
            int tapped;
            using (AndroidJavaClass plugin = new AndroidJavaClass(kPluginClass))
            {
                tapped = plugin.CallStatic<int>("getTappedNotificationId");
                // Zero or a negative value means no tap is pending, and the plug-in is left
                // untouched.
                if (tapped <= 0)
                {
                    return;
                }
                // Clearing right after reading keeps the same tap from being dispatched again on
                // the next return to the foreground.
                plugin.CallStatic("clearTappedNotification");
            }
            // When the provider returns null, the integer's text (e.g. "4321") stands in as the
            // ID, both for removal and in the event.
            string notificationID = m_idProvider.IntegerIDToNotificationID(tapped);
            m_idsStorage.Remove(notificationID ?? tapped.ToString());
            DispatchEvent(new NotificationReceivedEvent(notificationID ?? tapped.ToString(), true));
        }

        private int IntegerID(string _notificationID)
        {
            int id = m_idProvider != null ? m_idProvider.NotificationIDToIntegerID(_notificationID) : kNoNotification;
            // The fallback range is 1000 to 100999: the mask drops the sign bit, % 100000 gives 0
            // to 99999, and + 1000 shifts it up, so a fallback ID is always positive and passes
            // the tapped > 0 check.
            if (id == kNoNotification)
            {
                // Unknown to the provider: a stable ID from the notification ID itself.
                id = (StableHash(_notificationID) & 0x7FFFFFFF) % 100000 + 1000;
            }
            return id;
        }

        private static int StableHash(string _value)
        {
            int hash = 17;
            foreach (char c in _value)
            {
                // The result depends only on the characters, and unchecked makes overflow wrap;
                // for example, "ab" gives (17*31+97)*31+98 = 19442.
                hash = unchecked(hash * 31 + c);
            }
            return hash;
        }

        private static void CallPlugin(string _method, params object[] _args)
        {
            // A new AndroidJavaClass is created and disposed for every call, so no Java reference
            // is kept between calls.
            using (AndroidJavaClass plugin = new AndroidJavaClass(kPluginClass))
            {
                plugin.CallStatic(_method, _args);
            }
        }

        public override string ToString()
        {
            return "[AndroidNotificationService]";
        }
    }
}
