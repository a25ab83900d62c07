using ValleRia.Core;
using ValleRia.Actions;
using ValleRia.Logging;
using ValleRia.Application;
using ValleRia.PushNotifications;


public class NotificationsRegistrationHelper
{
    const string kRegistrationPromotionShown = "notif_reg_prompt_shown";

    public enum RegistrationPoint
    {
        AppStart,
        MainMenuScene,
        Forced
    }

    private object m_tokenProviderConfig = null;

    public NotificationsRegistrationHelper(object _tokenProviderConfig = null)
    {
        m_tokenProviderConfig = _tokenProviderConfig;
    }

    public void Check(RegistrationPoint _point)
    {
        Logger.Info(this + " Check(" + _point + ")");

        switch (_point)
        {
            case RegistrationPoint.AppStart:
                HandleAppStartRegistration();
                break;

            case RegistrationPoint.MainMenuScene:
                HandleMainMenuRegistration();
                break;

            case RegistrationPoint.Forced:
                HandleForcedRegistration();
                break;
        }
    }

    // App start means:
    // - in Awake (actually) of App.pre-isntantiated GameObject
    // - during splash screen on mobile
    // Has to happen very soon after app start to avoid pop-up to ask for permission in-game on iOS
    private void HandleAppStartRegistration()
    {
        if (SW.PlatformIsAndroid)
        {
            Register();
        }
        else 
        if (SW.PlatformIsIOS)
        {
            if(IsiOSReadyToRegister)
            {
                Register();
            }
            // else: posponed to main menu
        }
    }

    private void HandleMainMenuRegistration()
    {
        if (SW.PlatformIsIOS)
        {
            if (IsiOSReadyToRegister)
            {
                Register();
            }
        }
    }

    private void HandleForcedRegistration()
    {
        Register();
    }

	private void Register()
	{
        Logger.Info(this + " Register()");

        // In iOS, token is created when requesting to the user (prompt is displayed or nothing, depending on user setting) to be able to send push.
        // If device already has token (i.e. user already granted permission), then just workflow continues as usual.
        // In Android, we already have FCM token so irrelevant.
        IAction tokenCreationRequest = new NullAction();

        // Promote system permission only when
        // the conditions in ready-for-registration are met and the system request prompt is about to appear
        // so the user isn't prompted twice
        if (SW.PlatformIsIOS)
        {
            tokenCreationRequest = new SequentialCompositeAction(
                GetPromoteRegistration(),
                new DelegateAction(() =>
                {
                    // setting provider here to avoid having Token object created whenever we need TokenProdiverDecorator, but only when we want them to acually register for push notifications         
                    ServicesByType.GetService<TokenProviderDecorator>().SetProvider(new TokenProviderFactory(m_tokenProviderConfig).TokenProvider);
                })
            );
        }

        IAction registration = new SequentialCompositeAction(
            tokenCreationRequest,
            new DelegateAction(U13NotificationsHelper.Instance.RegisterForNotifications)
        );

        registration.Execute();
	}

    IAction GetPromoteRegistration()
    {
        return new NullAction();
    }

	bool IsiOSReadyToRegister
	{
		get
		{
			return U13Metrics.Instance.GetGamesPlayed() >= 3;
		}
	}
}
