/*
 * Drives the login flow with a state machine. Login, LoginWithAuthMethod and Logout feed named
 * events into m_fsm. The transitions declared in SetupFSM call state methods, and these send
 * "login" or "send_auth_method" commands through the runner. The TokensReceived, AuthSubmitResult
 * and ConnectionModeChanged events that come back reach notify through the internal dispatcher and
 * are run through the same machine. m_helper carries the current auth method and received token
 * between steps, and m_authStorage records which methods are active now or were ever active. Token
 * outcomes are reported as UserTokenHandled events built by the helper, and finished flows return
 * to Idle.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ValleRia.Events;
using ValleRia.Actions;
using ValleRia.FSM;
using ValleRia.Logging;
using ValleRia.Collections;
using Brimenex.Events;
using Brimenex.Commands;
using Brimenex.Core;

namespace Brimenex.Authentication
{
	/// <summary>
	/// Auth flow coordinator. Starts the auth communication, and creates events depending on the auth result.
	/// </summary>
	public sealed class AuthFlowCoordinator : IEventReceiver
	{
		// Coordination and state variables
		private IUserTokenProvider m_tokenProvider;
		private ISelectedAuthMethodProvider m_selectedAuthProvider;
		private Commands.ICommandProcessorRunner m_runner;
		private IAuthStorage m_authStorage;
		private IEventDispatcher m_internalDispatcher;
		/// <summary>
		/// Only Idle declares transitions for InitDefaultFlow and LoginWithNewAuthMethod, so the
		/// public login calls start a flow only from that state.
		/// </summary>
		private FSM<AuthState> m_fsm;
		/// <summary>
		/// Shared scratch state for one flow: CurrentAuthMethod is set by LoginWithAuthMethod or
		/// InitiateDefaultLogin, and CurrentToken is set in notify before each TokensReceived is
		/// run.
		/// </summary>
		private AuthFlowHelper m_helper;


		public AuthFlowCoordinator(IUserTokenProvider _tokenProvider, IEventDispatcher _internalDispatcher, IAuthStorage _authStorage,
		                           ISelectedAuthMethodProvider _authProvider, Commands.ICommandProcessorRunner _runner)
		{
			m_tokenProvider = _tokenProvider;
			m_internalDispatcher = _internalDispatcher;
			m_selectedAuthProvider = _authProvider;
			m_authStorage = _authStorage;
			m_runner = _runner;
			// The coordinator listens on the same internal dispatcher that its lazy
			// UserTokenHandled actions later dispatch on.
			m_internalDispatcher.AddListener(this, int.MaxValue);

			m_helper = new AuthFlowHelper();

			m_fsm = new FSM<AuthState>();
			m_fsm.CurrentState = AuthState.Idle;

			SetupFSM();
		}


		// INTERFACE IMPLEMENTATIONS

		#region Public interface

		private AuthMethodInfo GetSelectedAuthInfo()
		{
			return m_selectedAuthProvider.AuthenticationInfo;
		} 
		
		/// <summary>
		/// Try initiating login with the current authentication method.
		/// </summary>
		public void Login()
		{
			Logger.Info("Login(), currentState="+m_fsm.CurrentState);
			// From Idle this calls InitiateDefaultLogin and moves to DefaultLogin.
			m_fsm.Run(new Event("InitDefaultFlow"));
		}

		/// <summary>
		/// Try initiating login with the specified authentication information.
		/// </summary>
		/// <param name="_authInfo">The authentication information to use in login</param>
		public void LoginWithAuthMethod(AuthMethodInfo _authInfo)
		{
			Logger.Info("LoginWithAuthMethod("+_authInfo.Method+": "+_authInfo.UUID+"), currentState="+m_fsm.CurrentState);
			// Stored before the event runs, because the LoginWithNewAuthMethod state method and
			// the later predicates all read the method from the helper.
			m_helper.CurrentAuthMethod = _authInfo;
			m_fsm.Run(new Event("LoginWithNewAuthMethod"));
		}

		/// <summary>
		/// Logout with the specified authentication method: deactivates the method and starts a new default login.
		/// </summary>
		/// <param name="_authMethod">The authentication method name</param>
		public void Logout(string _authMethod)
		{
			Logger.Info("Logout("+_authMethod+"), currentState="+m_fsm.CurrentState);
			// Deactivating first changes the active count that InitiateDefaultLogin checks. If
			// this was the only active method, the count drops to 0 and the new flow takes the raw
			// login path.
			m_authStorage.DeactivateMethod(_authMethod);
			Login();
		}

		/// <summary>
		/// Gets a a list of active authentication info.
		/// </summary>
		/// <returns>The active authentication method info</returns>
		public IList<IReadonlyAuthMethodInfo> GetActiveAuthMethods()
		{
			// Very ugly conversion.. but without generic variance of interfaces (C#4.0), this is the closest thing I get....!
			return new List<AuthMethodInfo>(m_authStorage.ActiveMethods).ConvertAll<IReadonlyAuthMethodInfo>(item => item);
		}

		/// <summary>
		/// Gets a list of past authentication info.
		/// </summary>
		/// <returns> The past authentication info</returns>
		public IList<IReadonlyAuthMethodInfo> GetPastAuthMethods()
		{
			// Very ugly conversion.. but without variance of interfaces (C#4.0), this is the closest thing I get....!
			return new List<AuthMethodInfo>(m_authStorage.PastMethods).ConvertAll<IReadonlyAuthMethodInfo>(item => item);
		}

		#endregion

		#region Internal event handling

		/// <summary>
		/// Handle messages from the public event bus.
		/// </summary>
		/// <param name="_event">The auth submit result event</param>
		public void notify(Event _event)
		{
			if (_event.type == "TokensReceived")
			{
				var ev = _event as Brimenex.Events.TokensReceived;
				Logger.Debug("<b>AuthFlowCoordinator <color=#ee0000ff>TokensReceived: " + ev + "</color>. Current FSM state: "+m_fsm.CurrentState+"</b>");
				// Only the first token is kept, and the value is null when the list is null or
				// empty. It is set before running the machine so that lazy dispatches and
				// ClearActiveAuthMethodsIfNewToken see this event's token.
				m_helper.CurrentToken = ev.Tokens!=null && ev.Tokens.Count()>0 ? ev.Tokens.ToList()[0] : null;
				m_fsm.Run(ev);
			}
			else if (_event.type == "AuthSubmitResult"){ 
				var ev = _event as Brimenex.Events.AuthSubmitResult;
				Logger.Debug("<b>AuthSubmitResult: "+ev+"</b>");
				m_fsm.Run(ev);
			}
			else if (_event.type == "ConnectionModeChanged")
			{
				var ev = _event as Brimenex.Events.ConnectionModeChanged;
				Logger.Debug("<b>ConnectionModeChanged: "+ev+"</b>");
				m_fsm.Run(ev);
			}
		}

		#endregion
		
		////////////////////////////////////////////////
		#region Private methods
		
		private void SetupFSM()
		{	
			// Ending in offline mode earlier than TokensReceived
			m_fsm.In(AuthState.LoginWithoutAuthMethod).On<ConnectionModeChanged>(ConnectionModeWentOfflinePredicate).GoTo(AuthState.Finished);
			// Going offline while waiting for tokens in either login state ends the flow, and
			// Finished then returns to Idle.
			m_fsm.In(AuthState.LoginWithExistingAuthMethod).On<ConnectionModeChanged>(ConnectionModeWentOfflinePredicate).GoTo(AuthState.Finished);
			
			// Entering FallbackToRawLogin immediately sends a login without auth info and waits in
			// LoginWithoutAuthMethod for tokens.
			m_fsm.In(AuthState.FallbackToRawLogin).Always().Call(LoginWithoutAuthMethod).GoTo(AuthState.LoginWithoutAuthMethod);
			
			// INITIAL STATES
			m_fsm.In(AuthState.Idle).On("InitDefaultFlow").Call(InitiateDefaultLogin).GoTo(AuthState.DefaultLogin);
			m_fsm.In(AuthState.Idle).On("LoginWithNewAuthMethod").Call(LoginWithNewAuthMethod).GoTo(AuthState.LoginWithNewAuthMethod);
			
			// Intermediate to choose next state
			m_fsm.In(AuthState.DefaultLogin).On("NoActiveAuthMethodExists").GoTo(AuthState.FallbackToRawLogin);
			// DefaultLogin is only a branching point: InitiateDefaultLogin runs one of these two
			// events itself.
			m_fsm.In(AuthState.DefaultLogin).On("ActiveAuthMethodExists").Call(LoginWithExistingAuthMethod).GoTo(AuthState.LoginWithExistingAuthMethod);
			
			// TokensReceived for LoginWithoutAuthMethod
			m_fsm.In(AuthState.LoginWithoutAuthMethod).On<TokensReceived>(NoTokenPredicate).Call(DispatchTokenHandledEvent(false)).Call(GoOffline).GoTo(AuthState.Finished);
			// With no tokens the flow reports UserTokenHandled(false) and finishes; with tokens it
			// moves on to use them.
			m_fsm.In(AuthState.LoginWithoutAuthMethod).On<TokensReceived>(TokenReceivedPredicate).GoTo(AuthState.UseToken);
			
			// TokensReceived for LoginWithExistingAuthMethod
			m_fsm.In(AuthState.LoginWithExistingAuthMethod).On<TokensReceived>(NoTokenPredicate).Call(DeactivateAuthMethod).Call(DispatchTokenHandledEvent(false)).GoTo(AuthState.FallbackToRawLogin);
			// A known method that yields no tokens is deactivated and reported as unhandled, then
			// the flow retries as a raw login.
			m_fsm.In(AuthState.LoginWithExistingAuthMethod).On<TokensReceived>(TokenReceivedPredicate).GoTo(AuthState.UseToken);
			
			// NoToken for LoginWithNewAuthMethod
			// When current authentication method couldn't create a new auth token (new profile)
			m_fsm.In(AuthState.LoginWithNewAuthMethod).On<TokensReceived>(NoTokenPredicate).And(CurrentAuthMethodUsedBeforePredicate).And(e => !HasAnotherActiveAuthMethodPredicate(e))
				.Call(new DelegateAction<string>(LogMessage, "LoginWithNewAuthMethod_Case1"))
				.Call(DispatchTokenHandledEvent(false)).Call(SwitchUser).GoTo(AuthState.UserSwitch);
				
			// When current authentication method couldn't create a new auth token (new profile), and an existing authentication method exists
			m_fsm.In(AuthState.LoginWithNewAuthMethod).On<TokensReceived>(NoTokenPredicate).And(CurrentAuthMethodUsedBeforePredicate).And(HasAnotherActiveAuthMethodPredicate)
				.Call(new DelegateAction<string>(LogMessage, "LoginWithNewAuthMethod_Case2"))
				.Call(DispatchTokenHandledEvent(false)).Call(LinkAuthMethod).GoTo(AuthState.AuthMethodAddition);

			// When new authentication method couldn't create a new auth token (new profile), for the first time
			m_fsm.In(AuthState.LoginWithNewAuthMethod).On<TokensReceived>(NoTokenPredicate).And(e => !CurrentAuthMethodUsedBeforePredicate(e))
				.Call(new DelegateAction<string>(LogMessage, "LoginWithNewAuthMethod_Case3"))
				.Call(DispatchTokenHandledEvent(false)).Call(LinkAuthMethod).GoTo(AuthState.AuthMethodAddition);

			// TokensReceived for LoginWithNewAuthMethod (with a token)
			m_fsm.In(AuthState.LoginWithNewAuthMethod).On<TokensReceived>(TokenReceivedPredicate).Call(ClearActiveAuthMethodsIfNewToken).Call(StoreActiveAuthMethod)
				.GoTo(AuthState.UseToken);
			
			// AuthSubmitResult for AuthMethodAddition step
			m_fsm.In(AuthState.AuthMethodAddition).On<AuthSubmitResult>(AuthResultSuccessPredicate).Call(StoreActiveAuthMethod).Call(LoginWithExistingAuthMethod)
                                .GoTo(AuthState.LoginWithJustCreatedAuthMethod);
			// A failed link ends the flow without dispatching any UserTokenHandled event.
			m_fsm.In(AuthState.AuthMethodAddition).On<AuthSubmitResult>(AuthResultFailurePredicate).GoTo(AuthState.Finished);
			
			// TokensReceived for UserSwitch step
			m_fsm.In(AuthState.UserSwitch).On<TokensReceived>(NoTokenPredicate).Call(LogServerBug).GoTo(AuthState.FallbackToRawLogin);
			// After a forced login, received tokens replace every active method with the current
			// one: DeactivateAllMethods runs before ActivateMethod.
			m_fsm.In(AuthState.UserSwitch).On<TokensReceived>(TokenReceivedPredicate).Call(ClearActiveAuthMethods).Call(StoreActiveAuthMethod).GoTo(AuthState.UseToken);
			
			// TokensReceived for LoginWithJustCreatedAuthMethod
			m_fsm.In(AuthState.LoginWithJustCreatedAuthMethod).On<TokensReceived>(NoTokenPredicate).Call(LogServerBug).GoTo(AuthState.FallbackToRawLogin);
            // A method that was just linked successfully is expected to yield tokens; an empty
            // list is logged and falls back to raw login.
            m_fsm.In(AuthState.LoginWithJustCreatedAuthMethod).On<TokensReceived>(TokenReceivedPredicate).GoTo(AuthState.UseToken);

			// UseToken state
			m_fsm.In(AuthState.UseToken)
                 .Call(UseCurrentToken)
				.GoTo(AuthState.Finished);
			
			// Finished step
			m_fsm.In(AuthState.Finished).Always().GoTo(AuthState.Idle);
		}
		
		
		
		
		///////////////////////////////////////////////
		/// State methods
				
		private void InitiateDefaultLogin()
		{
			// Branches on whether storage holds any active method at all, not on whether the
			// selected provider finds one.
			if(m_authStorage.ActiveMethods.Count > 0)
			{
				// Both providers shown return null when their method is not active, so
				// CurrentAuthMethod may be null here.
				m_helper.CurrentAuthMethod = m_selectedAuthProvider.AuthenticationInfo;
				m_fsm.Run(new Event("ActiveAuthMethodExists"));
			}
			else
			{
				m_fsm.Run(new Event("NoActiveAuthMethodExists"));
			}
		}
		
		private void LoginWithExistingAuthMethod()
		{
			LoginWithCurrentAuthMethod();
		}
		
		private void LoginWithNewAuthMethod()
		{
			Logger.Warning(" ****** LoginWithNewAuthMethod");
			LoginWithCurrentAuthMethod();
		}
		
		private void LoginWithoutAuthMethod()
		{
			Logger.Warning(" ****** LoginWithoutAuthMethod");
			// Null auth info with the force flag off gives a login that carries no auth method.
			RunLoginCommand(new LoginParams(null, false));
		}
		
		private void SwitchUser()
		{
			Logger.Warning(" ****** SwitchUser");
			// The forced variant passes true as the second LoginParams argument, which
			// RunLoginCommand logs as create_new.
			LoginWithAuthMethodForced(m_helper.CurrentAuthMethod);
		}
		
		private void LinkAuthMethod()
		{
			Logger.Warning(" ****** LinkAuthMethod");
			// Sends the current method's name, UUID and meta. The reply arrives as
			// AuthSubmitResult and is handled in the AuthMethodAddition state.
			RunAuthSubmitCommand(new AuthParams(m_helper.CurrentAuthMethod.Method, m_helper.CurrentAuthMethod.UUID, m_helper.CurrentAuthMethod.Meta));
		}
		
		private void UseCurrentToken()
		{
			// The lazy action is executed at once, so the event is built from whatever
			// CurrentToken notify stored for this TokensReceived.
			DispatchTokenHandledEvent(true).Execute();
		}
		
		private void GoOffline()
		{
		}

		private void LogMessage(string _msg)
		{
			Logger.Info("AuthFlowCoordinator message: "+_msg);
		}


		private void StoreActiveAuthMethod()
		{
			Logger.Warning("  **** Storing active auth method: "+m_helper.CurrentAuthMethod.Method + " uuid: "+m_helper.CurrentAuthMethod.UUID);
			// Only the method name and UUID are passed to storage; Meta is not.
			m_authStorage.ActivateMethod(m_helper.CurrentAuthMethod.Method, m_helper.CurrentAuthMethod.UUID);
		}
		
		private void ClearActiveAuthMethods()
		{
			m_authStorage.DeactivateAllMethods();
		}

		private void ClearActiveAuthMethodsIfNewToken()
		{
			// Clears only when both tokens exist and differ. For example, if the provider holds
			// "A" and the received token's UniqueId is "B", all methods are deactivated and
			// StoreActiveAuthMethod then activates the current one.
			if (m_tokenProvider.UserToken != null && m_helper.CurrentToken != null && m_tokenProvider.UserToken != m_helper.CurrentToken.UniqueId)
			{
				ClearActiveAuthMethods();
				// No need to set current token to null here.
				// There will be a TokensReceived event generated that has the new token.
			}
		}
		
		private void DeactivateAuthMethod()
		{
			Logger.Warning("  **** Deactivating auth method: "+m_helper.CurrentAuthMethod.Method);
			// Deactivation is by method name only; the UUID is not used.
			m_authStorage.DeactivateMethod(m_helper.CurrentAuthMethod.Method);
		}
		
		private void LogServerBug()
		{
			// Used when a forced login or a just-linked method returns no tokens; the log line
			// includes the state it happened in.
			Logger.Warning(" ****** ServerBug at state: "+m_fsm.CurrentState);
		}


		
		
		private void LoginWithSpecificAuthMethod(AuthMethodInfo _info)
		{
			RunLoginCommand(new LoginParams(_info, false));
		}
		
		private void LoginWithAuthMethodForced(AuthMethodInfo _info)
		{
			RunLoginCommand(new LoginParams(_info, true));
		}
		
		private void LoginWithCurrentAuthMethod()
		{
			LoginWithSpecificAuthMethod(m_helper.CurrentAuthMethod);
		}


		
		private void RunLoginCommand(LoginParams _params)
		{
			Logger.Warning("Executing Login from :"+this+" using authInfo: "+_params.AuthInfo+" create_new="+_params.ForceCreateProfile);
			// Every login command is queued with priority int.MaxValue.
			m_runner.RunCommand(new BasicCommand("login", _params), int.MaxValue);
		}
		
		private void RunAuthSubmitCommand(AbstractCommandParams _params)
		{
			Logger.Warning(" Executing Auth submit from :"+this);
			// The link request uses the same priority as login commands.
			m_runner.RunCommand(new BasicCommand("send_auth_method", _params), int.MaxValue);
		}

		#endregion
		
		
		
		////////////////////////////////////////////////
		#region Private predicates (conditions)

		private Func<ConnectionModeChanged, bool> ConnectionModeWentOfflinePredicate
		{
			get { return _event => _event != null && _event.IsOffline; }
		}
		
		private Func<TokensReceived, bool> NoTokenPredicate
		{
			// Together with TokenReceivedPredicate this covers every non-null event; a null event
			// matches neither.
			get { return _event => _event != null && (_event.Tokens == null || _event.Tokens.Count()==0); }
		}

		private Func<TokensReceived, bool> TokenReceivedPredicate
		{
			get { return _event => _event != null && _event.Tokens != null && _event.Tokens.Count()>0; }
		}

		private Func<Event, bool> CurrentAuthMethodUsedBeforePredicate
		{
			// The event is ignored. The result depends only on storage and the current method,
			// read each time the predicate is evaluated.
			get { return _event => CurrentAuthMethodHasBeenUsedBefore; }
		}

		private Func<AuthSubmitResult, bool> AuthResultSuccessPredicate
		{
			get { return _event => _event != null && _event.Success; }
		}
		
		private Func<AuthSubmitResult, bool> AuthResultFailurePredicate
		{
			// The exact complement of the success check for non-null events.
			get { return _event => _event != null && !_event.Success; }
		}
		
		private Func<Event, bool> HasAnotherActiveAuthMethodPredicate
		{get {
				Logger.Info("HasAnotherActiveAuthMethodPredicate ActiveMethods="+m_authStorage.ActiveMethods.Dump());
				Logger.Info("   current method="+m_helper.CurrentAuthMethod);
				if(m_helper.CurrentAuthMethod != null)
					Logger.Info("   current method IsNowActive="+m_authStorage.MethodIsNowActive(m_helper.CurrentAuthMethod.Method));
				// The logging runs whenever this property is read, while the returned lambda
				// checks storage only when it is evaluated. Example: active {cloud} with current
				// method "x" gives true.
				return _event => m_authStorage.ActiveMethods.Count>0 && !m_authStorage.MethodIsNowActive(m_helper.CurrentAuthMethod.Method); }}
		
		#endregion
		
		
		////////////////////////////////////////////////
		#region Private members (variables)

		private bool CurrentAuthMethodHasBeenUsedBefore
		{get {
				Logger.Info("Checking CurrentAuthMethodUsedBefore m_authStorage.MethodHasEverBeenActive["+m_helper.CurrentAuthMethod.Method+"] ---> "+m_authStorage.MethodHasEverBeenActive(m_helper.CurrentAuthMethod.Method));
				Logger.Info("Currently active methods: "+m_authStorage.ActiveMethods.Dump());
				Logger.Info("Past methods: "+m_authStorage.PastMethods.Dump());
				
				// Checks past as well as current activation, by method name.
				return m_authStorage.MethodHasEverBeenActive(m_helper.CurrentAuthMethod.Method);
			}}
		
		private IAction DispatchTokenHandledEvent(bool _doUseToken)
		{
			// SetupFSM calls this while building the table, so the action must be lazy:
			// UserTokenHandled is created at execution time with the token current then.
			return m_helper.GetDispatchTokenEventLazy(m_internalDispatcher, _doUseToken);
		}

		#endregion
	}
}
