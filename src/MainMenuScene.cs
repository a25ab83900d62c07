/*
 * Drives the main menu screen. It shows the themed background, logo and best score. It routes
 * button clicks to play, leaderboards, achievements, the theme shop, options, the remove-ads
 * purchase and a hidden developer panel. It keeps the view in step with theme, panel, user-state
 * and language events. Setup happens in two phases: on awake it draws the view and subscribes to
 * the theme selector, panel manager and Luminus, and on ready it builds the store client and sizes
 * the score caption mask. OnDestroyCustom releases what both phases set up.
 */
using System;
using Brimenex.Core;
using UnityEngine;
using ValleRia.Actions;
using ValleRia.Events;
using ValleRia.Tick;
using ValleRia.Notifications;
using ValleRia.Network.Connectivity;
using ValleRia.Ads;
using Brimenex.Events;
using ValleRia.Application;

public class MainMenuScene : AbstractScene {
	private const string kBtnPlay = "btn_play";
	private const string kBtnLeaderboards = "btn_leaderboards";
	private const string kBtnAchievements = "btn_achievements";
	private const string kBtnShop = "btn_shop";
	private const string kBtnOptions = "btn_options";
	private const string kBtnRemoveAds = "btn_removeAds";

	// Inspector
	public GameObject m_highScoreContainer;
	public TMPro.TextMeshPro m_highScoreLabel;
	public UISprite m_highscoreFrame;
	public TMPro.TextMeshPro m_highScoreCaptionLabel;
	public UIButton m_playButton;
	public UIButton m_leaderboardsButton;
	public UIButton m_achievementsButton;
	public UIButton m_shopButton;
	public UIButton m_optionsButton;
	public UIButton m_removeAdsButton;
	public UIButton m_developerButton;
	public UIButton m_developerButton2;
	public UITexture m_bgTexture;
	// End Inspector

	private StoreClient m_storeClient;
	private AnimatedLogo m_animatedLogo;

	public override string Name { get { return SceneName.MainMenu; } }

	protected override void OnAwakeCustom() {
		UpdateThemedElements();
		UpdateStateBasedElements();

		ThemeSelector.Instance.AddListener (this);
		PanelMgr.Instance.AddListener (this);
		Luminus.Instance.AddListener (this);
		ValleRia.Application.ServicesByType.GetService<IAdPublisher> ().StopDisplayingAdForPlacement ("InGameBanner");

		CreateLogo ();
	}

	protected override void OnReadyCustom() {
		ValleRia.Application.ServicesByType.GetService<TutorialMgr> ().HandleAppEvent (SignificantAppEvent.MainMenuReached, null, ValleRia.Application.ServicesByType.GetService<IReadOnlyAppStats>());
		CreateStoreClient ();
		// Sizes the caption mask once the caption has its text; OnGlobalLanguageChanged sizes it
		// again whenever the language switches.
		UpdateScoreCaptionMask ();

		ValleRia.Localization.Localizer.OnGlobalLanguageChanged += OnGlobalLanguageChanged;

		ValleRia.Application.ServicesByType.GetService<NotificationsRegistrationHelper>().Check(NotificationsRegistrationHelper.RegistrationPoint.MainMenuScene);
	}

	protected override void OnDestroyCustom() {
		ThemeSelector.Instance.RemoveListener (this);
		PanelMgr.Instance.RemoveListener (this);
		Luminus.Instance.RemoveListener (this);
		m_storeClient.Destroy ();
		m_storeClient.RemoveListener (this);
		m_animatedLogo.Destroy ();

		ValleRia.Localization.Localizer.OnGlobalLanguageChanged -= OnGlobalLanguageChanged;
	}

    private void Refresh()
    {
        UpdateStateBasedElements();
    }

	/// <summary>
	/// The client gets the main-menu action provider for this scene's name, an IAP policy built
	/// from true and the negation of AppConfig.LuminusOfflineOnly, and the detector registered as
	/// "brimenex_connectivity_detector". This scene listens to the client before IAPs are enabled.
	/// </summary>
	private void CreateStoreClient() {
		m_storeClient = new StoreClient(StoreActionProvider, new SimpleStoreIAPPolicy (true, !AppConfig.LuminusOfflineOnly), ValleRia.Application.ServicesByID.GetService<IBroadcastingDetector>("brimenex_connectivity_detector"));
		m_storeClient.AddListener (this);
		m_storeClient.EnableIAPs ();
	}

	private void CreateLogo() {
		m_animatedLogo = new AnimatedLogo (transform.Find("Logo"));
		m_animatedLogo.UpdateForTheme ();
		m_animatedLogo.SetAnimationHeight (14f, 28f);
		m_animatedLogo.Animate (AnimatedLogo.AnimPolicy.Both);
	}

	private IStoreActionProvider StoreActionProvider { get { return StoreActionProviderFactory.GetMainMenuProvider (Name); } }

	//
	// Update methods
	//
	private void UpdateThemedElements() {
		SceneViewUtils.UpdateBGTextureTheme (m_bgTexture);
		SceneViewUtils.UpdateVariousThemedSprites (transform);

		ThemeInfo curTheme = ThemeSelector.Instance.ActiveTheme;

		// The sprite name is built from the theme name, e.g. a theme named "Dark" gives
		// "ThemeChanges/score_frame_Dark".
		m_highscoreFrame.spriteName = "ThemeChanges/score_frame_" + curTheme.Name;

		int bestScore = U13BrimenexHelper.Instance.GetBestScore();
		// A best score of 0 hides the whole high-score container instead of showing a zero.
		if (bestScore == 0) {
			m_highScoreContainer.SetActive (false);
		} else {
			// The TextMeshPro colour tag tints the number with the theme's main menu colour, e.g.
			// hex "FF8800" and score 1200 give "<#FF8800>" followed by FormatBigNumber(1200).
			m_highScoreLabel.text = "<#" + curTheme.MainMenuColorHexString + ">" + ViewUtils.FormatBigNumber(bestScore);
			m_highScoreCaptionLabel.color = curTheme.MainMenuDarkerColor;
        }

		// This is null during the first call from OnAwakeCustom, because CreateLogo runs
		// afterwards and themes the logo itself; later ThemeUpdated events take this branch.
		if (m_animatedLogo != null) {
			m_animatedLogo.UpdateForTheme ();
		}
	}

	private void UpdateScoreCaptionMask() {
		var mask = m_highscoreFrame.parent.GetComponent<UIPanel>();
		var clip = mask.baseClipRegion;
		// ForceMeshUpdate makes bounds match the current text, which may have just changed
		// language; without it the measured width could be stale.
		m_highScoreCaptionLabel.ForceMeshUpdate();
		// The clip width becomes the caption's rendered width, truncated to int, plus 24, e.g. a
		// caption 100.7 units wide gives 124.
		clip.z = (int)m_highScoreCaptionLabel.bounds.size.x + 24;
		mask.baseClipRegion = clip;
	}

	private void UpdateStateBasedElements()
    {
        m_removeAdsButton.transform.parent.gameObject.SetActive(U13BrimenexHelper.Instance.ShouldDisplayRemoveAdsProduct());
	}

	//
	// UI Actions
	//
	private void StartGame() {
		DispatchEvent (new StartGameEvent ());
	}

	private void ShowLeaderboards() {
		ActionFactory.GetConnectionBasedAction (
			new DelegateAction(Leaderboards.PresentRootOnScreen),
			null, 
			null).Execute ();
	}

	private void ShowAchievements() {
		ActionFactory.GetConnectionBasedAction (
			new DelegateAction(Achievements.PresentAchievementsOnScreen), 
			null, 
			null).Execute ();
	}
		
	private void ShowShop() {
        PanelFactory.CreateThemeShopPanel();
	}

    private void ShowOptions()
    {
		PanelFactory.CreateOptionsPanel ();
    }

	private void RemoveAds() {
		m_storeClient.BuyIAP ("RemoveAds");
	}

	/// <summary>
	/// In dev mode a Left press opens the developer panel at once. Otherwise each press goes to
	/// Developer.AddGodMove, and the panel opens only when that call returns true.
	/// </summary>
	private void HandleDeveloperButtonPressed(Developer.GodMove _move) {
		if (_move == Developer.GodMove.Left && Developer.IsDevMode) {
			PanelFactory.CreateDeveloperPanel ();
			return;
		}

		var passed = Developer.AddGodMove (_move);
		if (passed) {
			PanelFactory.CreateDeveloperPanel ();
		}
	}

	/// <summary>
	/// While any AbstractShopPanel is open, the store client is deactivated and detached from this
	/// scene; HandlePanelClosed restores both.
	/// </summary>
	private void HandlePanelOpened(PanelOpened _event) {
		if (_event.Panel is AbstractShopPanel) {
			m_storeClient.Deactivate ();
			m_storeClient.RemoveListener (this);
		}
	}

	private void HandlePanelClosed(PanelClosed _event) {
		if (_event.Panel is AbstractShopPanel) {
			m_storeClient.Activate ();
			m_storeClient.AddListener (this);
		}
		// Runs on every panel close, not only shops, so the remove-ads button reflects any
		// purchase or state change made inside the panel.
		UpdateStateBasedElements ();
	}

    private void OnGlobalLanguageChanged(ValleRia.Localization.ILangDictionary _dic, string _newLang, string _prevLang) {
        UpdateScoreCaptionMask();
    }

	//
	// UI Events
	//
	public void OnButtonClicked(GameObject _btn) {
		// Buttons are matched by GameObject identity; the two developer buttons send no analytics
		// event.
		if (_btn == m_playButton.gameObject) {
			U13Analytics.Instance.ButtonPressed ("Play", null);
			StartGame ();
		} else if (_btn == m_leaderboardsButton.gameObject) {
			U13Analytics.Instance.ButtonPressed ("Leaderboards", null);
			ShowLeaderboards ();
		} else if (_btn == m_achievementsButton.gameObject) {
			U13Analytics.Instance.ButtonPressed ("Achievements", null);
			ShowAchievements ();
		} else if (_btn == m_shopButton.gameObject) {
			U13Analytics.Instance.ButtonPressed ("ThemeShop", null);
			ShowShop ();
		} else if (_btn == m_optionsButton.gameObject) {
			U13Analytics.Instance.ButtonPressed ("Options", null);
			ShowOptions ();
		} else if (_btn == m_removeAdsButton.gameObject) {
			U13Analytics.Instance.ButtonPressed ("RemoveAds", null);
			RemoveAds ();
		} else if (_btn == m_developerButton.gameObject) {
			HandleDeveloperButtonPressed (Developer.GodMove.Left);
		} else if (_btn == m_developerButton2.gameObject) {
			HandleDeveloperButtonPressed (Developer.GodMove.Right);
		}
	}

	protected override void OnBackBtnPressed() {
		// Only Android shows a quit confirmation, and the app quits only if the user accepts; on
		// other platforms the back button does nothing here.
		if (ValleRia.Core.SW.PlatformIsAndroid) {
			PanelFactory.CreateOKCancelPanel(ValleRia.Localization.Localizer.GetText("msgReallyQuit"),
				(GenericPanelChoiceEvent ev) => {
					if (ev.UserDidAccept) UnityEngine.Application.Quit();
				}
			);
		}
	}

	protected override void OnNotifyCustom(ValleRia.Events.Event _event) {
		if (_event.type == "ThemeUpdated") {
			UpdateThemedElements ();
		} else if (_event.type == "PanelOpened") {
			HandlePanelOpened (_event as PanelOpened);
		} else if (_event.type == "PanelClosed") {
			HandlePanelClosed (_event as PanelClosed);
		} else if(_event.type == "BlinkThemeShopButton") {
			var e = _event as BlinkThemeShopButtonEvent;
			// Blinks the shop button the number of times carried by the event, with both TimeSpan
			// arguments set to 0.4 seconds.
			SceneViewUtils.Blink (m_shopButton.gameObject, TimeSpan.FromSeconds (0.4), TimeSpan.FromSeconds (0.4), e.Times);
		} else if (_event.type == "UserStateChange") {
			Refresh ();
		}
	}
}
