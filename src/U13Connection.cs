/// <summary>
/// A simple utility class that is supposed to track if the game is in online or offline mode when
/// in the U13 minigame or in the store. The experience offered to the user is determined by whether
/// the game is intended to be online or offline.
/// </summary>
public class U13Connection : Brimenex.ConnectionMode.IConnectionAvailability
{
    enum State
    {
        OnlinePlaying,
        OnlineNotPlaying,
        OfflinePlaying,
        OfflineNotPlaying
    }
    private static U13Connection s_instance;
    private State m_state;
    private bool m_mode;

    private U13Connection()
    {
        m_state = State.OnlineNotPlaying;
        m_mode = true;
    }

    public static U13Connection Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new U13Connection();
            }
            return s_instance;
        }
    }

    public bool ShouldSwitchToOnline(ValleRia.Events.Event _ev)
    {
        switch (m_state)
        {
            case State.OnlinePlaying:
            case State.OnlineNotPlaying:
                return true;
            case State.OfflinePlaying:
            case State.OfflineNotPlaying:
            default:
                return false;
        }
    }

    public void OnSwitchToOnline()
    {
        m_mode = true;
    }

    public void OnSwitchToOffline()
    {
        m_mode = false;

        switch (m_state)
        {
            case State.OnlinePlaying:
                m_state = State.OfflinePlaying;
                break;
            case State.OnlineNotPlaying:
                m_state = State.OfflineNotPlaying;
                break;
        }
    }
    /// <summary> Called when the user starts playing the minigame </summary>
    public void StartingMinigame()
    {
        m_state = State.OnlinePlaying;
        CheckIfSwitchWasSuccessfull();
    }
    /// <summary> Called when the user exits the minigame </summary>
    public void StoppingMinigame()
    {
        switch (m_state)
        {
            case State.OnlinePlaying:
                m_state = State.OnlineNotPlaying;
                break;
            case State.OfflinePlaying:
                m_state = State.OfflineNotPlaying;
                break;
        }
    }
    /// <summary> Called when the user enters the store </summary>
    public void EnteringStore()
    {
        m_state = State.OnlineNotPlaying;
        CheckIfSwitchWasSuccessfull();
    }
    /// <summary> Called when the user successfully connects to Facebook </summary>
    public void ConnectingToFacebook()
    {
        m_state = State.OnlineNotPlaying;
        CheckIfSwitchWasSuccessfull();
    }

    public void CheckIfSwitchWasSuccessfull()
    {
        // Wait 3 seconds for slow or non existent network connection to throw an error and then
        // assert that the mode that the user should have is the mode that the user's connection 
        // currently supports.
        ValleRia.Tick.TickHelper.SetTimeout(3f, (_dt) =>
        {
            if (!m_mode)
            {
                switch (m_state)
                {
                    case State.OnlinePlaying:
                        m_state = State.OfflinePlaying;
                        break;
                    case State.OnlineNotPlaying:
                        m_state = State.OfflineNotPlaying;
                        break;
                }
            }
        });
    }
}
