namespace Brimenex.Authentication
{
	/// <summary>
	/// The states of AuthFlowCoordinator's login state machine.
	/// </summary>
	public enum AuthState
	{
		Idle,
		DefaultLogin,
		FallbackToRawLogin,
		LoginWithoutAuthMethod,
		LoginWithExistingAuthMethod,
		LoginWithNewAuthMethod,
		AuthMethodAddition,
		LoginWithJustCreatedAuthMethod,
		UserSwitch,
		UseToken,
		Finished
	}
}
