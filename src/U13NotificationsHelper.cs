/*
 * Connects notifications to login and analytics. RegisterForNotifications registers for local
 * notifications and subscribes this helper to the notification helper. When a push token provider
 * service exists, it also waits for a token and then logs in. Received notifications and
 * notifications that open the app reach notify, which routes each one by its type string to a
 * handler that logs it and passes it to analytics.
 */
using ValleRia.Application;
using ValleRia.Events;
using ValleRia.Logging;
using ValleRia.Localization;
using ValleRia.LocalNotifications;
using ValleRia.Notifications;
using ValleRia.PushNotifications;

public class U13NotificationsHelper : IEventReceiver
{
	private U13NotificationsHelper()
	{
	}

	public static U13NotificationsHelper Instance { get { return instance; } }

	public void RegisterForNotifications()
	{
		ServicesByType.GetService<ILocalNotificationService>().RegisterForNotifications();

		ServicesByType.GetService<NotificationHelper>().AddListener(this);

		TokenProviderDecorator tokenProvider = ServicesByType.GetService<TokenProviderDecorator>();

		Logger.Info(this + " RegisterForNotifications(), tokenProvider=" + tokenProvider);

		if (tokenProvider != null) {
			// ListenOnce handles only the first TokenReceived event, so each registration triggers
			// login at most once.
			EventReceiver<ValleRia.PushNotifications.TokenReceived>.ListenOnce(
				tokenProvider.EventDispatcher,
				OnPushNotificationsToken
			);
		}
	}

	private void OnPushNotificationsToken(ValleRia.PushNotifications.TokenReceived _ev)
	{
		Brimenex.Core.Luminus.Instance.Login();
		SWLogger.Debug("U13NotificationsHelper:: OnPushNotificationsToken: " + _ev.Token);
	}

	private void HandleReceivedNotification(NotificationReceivedEvent _event)
	{
		SWLogger.Info("HandleReceivedNotification: " + _event);

		U13Analytics.Instance.NotificationReceived(_event);
	}

	private void HandleNotificationOpenedApp(NotificationOpenedAppEvent _event)
	{
		SWLogger.Info("HandleNotificationOpenedApp: " + _event);

		U13Analytics.Instance.AppOpenedByNotification(_event);
	}

	public void notify(ValleRia.Events.Event _event)
	{
		if(_event.type == "NotificationReceived")
		{
			// The as-cast yields null if an event carries this type string but is of another
			// class.
			HandleReceivedNotification(_event as NotificationReceivedEvent);
		}
		else if(_event.type == "NotificationOpenedApp")
		{
			HandleNotificationOpenedApp(_event as NotificationOpenedAppEvent);
		}
	}

	private static U13NotificationsHelper instance = new U13NotificationsHelper();
}
