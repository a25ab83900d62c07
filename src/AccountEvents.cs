/*
 * Defines the account events for login success, login failure and logout. Each concrete class
 * passes its own constant event ID to the shared base, which also records which primary social
 * connection the event is about.
 */
using ValleRia.Events;
using Brimenex.Events;


/* Account Events */
public abstract class AbstractAccountEvent : Event
{
	public readonly PrimarySocialConnection ConnectionType;
	public AbstractAccountEvent(string _eventID, PrimarySocialConnection _type) : base(_eventID) {
		ConnectionType = _type;
	}
}

public class AccountLoginSuccess : AbstractAccountEvent
{
	public const string EVENT_ID = "AccountLoginSuccess";

	public AccountLoginSuccess(PrimarySocialConnection _type) : base(EVENT_ID, _type) {
	}
}

public class AccountLoginFailure : AbstractAccountEvent
{
	public const string EVENT_ID = "AccountLoginFailure";

	/// <summary>
	/// Holds the free-form reason text from the caller, stored unchanged.
	/// </summary>
	public readonly string FailReason;

	public AccountLoginFailure(PrimarySocialConnection _type, string _reason) : base(EVENT_ID, _type) {
		FailReason = _reason;
	}
}

public class AccountLogout : AbstractAccountEvent {
	public const string EVENT_ID = "AccountLogout";

	public AccountLogout(PrimarySocialConnection _type) : base(EVENT_ID, _type) {
	}
}
/* End Account Events*/
