using ValleRia.Events;

/// <summary>
/// Sent by PlaySession to the game scene to set the in-game extra life indicator.
/// </summary>
public class UpdateExtraLifeIndicatorEvent : Event
{
    public const string EVENT_ID = "UpdateExtraLifeIndicator";

    public enum State
    {
        Off,
        On,
        Active
    }

    public readonly State TargetState;

    public UpdateExtraLifeIndicatorEvent(State _targetState) : base(EVENT_ID)
    {
        TargetState = _targetState;
    }
}
