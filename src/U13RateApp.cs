/*
 * Decides when to ask the player to rate the app, and runs the prompt dialogs. Gameplay, session
 * and purchase hooks report significant events to a RateAppMgr, which weighs them against one
 * allowing rule and two blocking rules when CheckRateNow is called. Init must run first so the
 * rules and event values are registered. An allowed check opens a thumbs-up/down panel, then a
 * rate panel or a feedback panel, and U13Analytics logs each step.
 */
using System;
using System.Collections.Generic;

using ValleRia.Application;
using ValleRia.Core;
using ValleRia.Localization;
using ValleRia.RateApp;

public class U13RateApp {
	private const string kAlertEnjoyingGameContext = "enjoying_game";
	const string kAlertRateAppContext = "rate_app";
	const string kAlertGiveFeedbackContext = "give_feedback";
	/// <summary>
	/// Only session number 10 itself counts, because HandleNewAppSession tests for equality.
	/// </summary>
	const int s_minSessionsToAllow = 10;
	/// <summary>
	/// This is also the point value of reaching that session, so that event alone equals the
	/// threshold given to the allowing rule.
	/// </summary>
	const int s_requiredSignificancePoints = 100;
	const float s_repromptMultiplyFactor = 1.5f;

	RateAppMgr m_rateMgr;


	const string kSigEventGameComplete = "game_complete";
	const string kSigEventScore100KReached = "score100K_reached";
	const string kSigEventScore300KReached = "score300K_reached";
	const string kSigEventThemePurchased = "theme_purchased";
	const string kSigEventMinSessionReached = "min_session_reached";

	/// <summary>
	/// Rebuilt on each read and chosen by rating history. Before any rating, a game scoring 150000
	/// earns 6 + 50 = 56 points. After a rating, only game_complete is registered, worth 1.
	/// </summary>
	Dictionary<string, int>SignificantValues {
		get {
			if (HasRatedAnyVersion () == false) {
				return new Dictionary<string, int> {
					{ kSigEventGameComplete, 6 },
					{ kSigEventScore100KReached, 50 },
					{ kSigEventScore300KReached, 300 },
					{ kSigEventThemePurchased, 80 },
					{ kSigEventMinSessionReached, s_requiredSignificancePoints },
				};
			} 
			
			return new Dictionary<string, int> {
					{ kSigEventGameComplete, 1 },
				};
		}
	}

	U13RateApp() {
		m_rateMgr = new RateAppMgr (SW.Storage, (IVersionProvider)SW.AppHelper);
		m_rateMgr.ResetSignificantScoreOnReminder = true;
		m_rateMgr.ResetSignificantScoreOnRate = true;
	}

	static U13RateApp s_instance;

	public static U13RateApp Instance
	{
		get
		{
			if( s_instance == null ) { s_instance = new U13RateApp (); }
			return s_instance;
		}
	}

	/// <summary>
	/// Event values are registered before HandleNewAppSession reports the session-10 event.
	/// </summary>
	public void Init() {
		RegisterAllowingRules();
		RegisterBlockingRules();
		RegisterSignificantEventValues ();
		HandleNewAppSession ();
	}

	/// <summary>
	/// Both outcomes are logged with the rule that decided them; the prompt opens only when
	/// allowed.
	/// </summary>
	public bool CheckRateNow() {
		RateRuleResults results = m_rateMgr.ShouldAllowDetailed ();
		SWLogger.Debug("Checking to show RateApp prompt --> result=" + results);
		if (results.Allow) {
			U13Analytics.Instance.RateAppAllowed (results.DecidingRule, m_rateMgr.ValueMgr);
			PromptRateApp ();
		} else {
			U13Analytics.Instance.RateAppBlocked (results.DecidingRule, m_rateMgr.ValueMgr);
		}
		return results.Allow;
	}

	public void PromptRateApp() {
		m_rateMgr.HandleUserPromptedToRateApp ();
		AskIfUserIsEnjoyingGame ();
	}

	public void HandleNewAppSession() {
		if (SW.AppHelper.SessionID == s_minSessionsToAllow) {
			m_rateMgr.HandleUserDidCompleteSignificantEvent (kSigEventMinSessionReached);
		} 
	}

	public void HandleUserCompletedGame( GameResults _results ) {
		m_rateMgr.HandleUserDidCompleteSignificantEvent (kSigEventGameComplete);
		// Only one score event fires per game, and a score of exactly 300000 falls to the 100K
		// branch.
		if (_results.Score > 300000) {
			m_rateMgr.HandleUserDidCompleteSignificantEvent (kSigEventScore300KReached);
		} else if (_results.Score > 100000) {
			m_rateMgr.HandleUserDidCompleteSignificantEvent (kSigEventScore100KReached);
		}
	}

	public void HandleUserPurchasedIAP( string _resourceID ) {
		// Resource names are mapped to theme IDs, so only theme purchases count.
		if (ThemeInfoProvider.IsThemeName (U13AppConsts.GetThemeIDByResourceName (_resourceID))) {
			m_rateMgr.HandleUserDidCompleteSignificantEvent (kSigEventThemePurchased);
		}
	}

	void RegisterSignificantEventValues() {
		foreach (KeyValuePair<string, int> eventValuePair in SignificantValues ) {
			m_rateMgr.RegisterSignificantEvent (eventValuePair.Key, eventValuePair.Value);
		}
	}

	void RegisterAllowingRules () {
		m_rateMgr.RegisterAllowingRule( new TotalSignificanceRateAppRule(m_rateMgr.ValueMgr, s_requiredSignificancePoints) );
	}

	void RegisterBlockingRules() {
		m_rateMgr.RegisterBlockingRule (new RatedCurrentVersionBlockRule( m_rateMgr.ValueMgr, SW.AppHelper ));
		// The reprompt gap is 7 days on iOS and 14 elsewhere, passed in with the 1.5 factor.
		m_rateMgr.RegisterBlockingRule (new PromptedRecentlyMultiplyingBlockRule( m_rateMgr.ValueMgr, MinDaysToReprompt, s_repromptMultiplyFactor ));
	}

	void HandleSignificantEvent( string _eventID ) { 
		m_rateMgr.HandleUserDidCompleteSignificantEvent (_eventID);
	}

	TimeSpan MinDaysToReprompt {  get {
            if (SW.PlatformIsIOS) {
                return new TimeSpan(7, 0, 0, 0);
            }
	        return new TimeSpan(14, 0, 0, 0);
        } }

	public bool HasRatedAnyVersion() {
		// Builds a throwaway rule over the stored values just to read the rating state; it is not
		// registered with the manager.
		return new RatedAnyVersionBlockRule (m_rateMgr.ValueMgr).ShouldBlock ();
	}

	void AskIfUserIsEnjoyingGame() {
		U13Analytics.Instance.RateAppAskIfEnjoying ( m_rateMgr.ValueMgr );
		// A thumbs-down leads to the feedback panel instead of the rate panel.
		PanelFactory.CreateRateAppPanel( PanelButtonType.ThumbsUpDownType, "rate_app_enjoying_msg".TranslatedFormatted(SW.AppHelper.AppName), ev=>{
			if (ev.UserDidAccept) {
				if( ShouldAskBeforeOpeningRateDialog() ) {
					AskUserToRateApp();
				} else {
					RateApp();
				}
			} else {
				AskUserToGiveFeedback();
			}
		});
	}

	void AskUserToRateApp() {
        U13Analytics.Instance.RateAppAskToRate ( m_rateMgr.ValueMgr );
		PanelFactory.CreateRateAppPanel( PanelButtonType.No | PanelButtonType.Rate, "rate_app_rate_msg".Translated(), ev =>{
			if (ev.UserDidAccept) {
				RateApp(); 
			} else {
				DeclineToRateApp();
			}
		});	
	}

	void RateApp() {
		U13Analytics.Instance.RateAppWillUserRateResult (true, m_rateMgr.ValueMgr);
		SendUserToRatePage();
		// The rating is recorded after the rate page is opened, whatever the user does there.
		m_rateMgr.HandleUserDidRateApp();
	}

	void DeclineToRateApp() {
		U13Analytics.Instance.RateAppWillUserRateResult (false, m_rateMgr.ValueMgr);
	}

	void AskUserToGiveFeedback() {
		PanelFactory.CreateOKCancelPanel ( "rate_app_feedback_msg".Translated(), ev => {
			if (ev.UserDidAccept) {
				U13Analytics.Instance.RateAppWillUserGiveFeedback( true, m_rateMgr.ValueMgr );
				ExternalActions.SendFeedback();
			} else {
				U13Analytics.Instance.RateAppWillUserGiveFeedback( false, m_rateMgr.ValueMgr );
			}
		});
		// Unlike the other prompts, this event is logged after the panel is created.
		U13Analytics.Instance.RateAppAskForFeedback (m_rateMgr.ValueMgr);
	}

	bool ShouldAskBeforeOpeningRateDialog() {
		// Returning true sends every thumbs-up through the rate panel before the store page.
		return true;
	}

	void SendUserToRatePage() {
		SWLogger.Debug ("SendUserToRatePage()!");
		ExternalActions.OpenRatePage ();
	}
}
