/*
 * Scene whose button handlers exercise ad placements through the IAdPublisher service. Request
 * handlers cache an ad at one of three fixed placements and show handlers display it. Other
 * buttons open the Fyber integration test suite or return to the main menu.
 */
using Brimenex.Core;
using Brimenex.Events;
using ValleRia.Events;
using ValleRia.Core;
using ValleRia.Logging;
using ValleRia.Utils;
using ValleRia.Ads;
using ValleRia.Application;
using FyberPlugin;

public class AdTestScene : AbstractScene {

	/// <summary>
	/// Placement IDs passed to the ad publisher; each one is used by both its request and its show
	/// handler.
	/// </summary>
	private const string BANNER_ID = "InGameBanner";
	private const string INTERSTITIAL_ID = "ResultsInterstitial";
    private const string REWARDED_VIDEO_ID = "CoinReward";

    public AdTestScene() {
    }

    /// <summary>
    /// Used by the base class in its aspect-ratio error log.
    /// </summary>
    public override string Name
    {
        get { return "AdTesting"; }
    }

	private void Start() {
       
    }
    
	public void ShowFyberTestSuite() 
	{
		// Opens the Fyber plugin's own integration test suite UI.
		IntegrationAnalyzer.ShowTestSuite();
	}

    public void OnExitButtonPressed() {
        // Returns to the main menu scene.
        ExitToHome();
    }

	public void OnRequestBannerSelected() {
		ServicesByType.GetService<IAdPublisher>().CacheAdAtPlacement(BANNER_ID);
	}

	public void OnRequestInterstitialSelected() {
		ServicesByType.GetService<IAdPublisher>().CacheAdAtPlacement(INTERSTITIAL_ID);
	}

	public void OnRequestRewardedVideoSelected() {
		ServicesByType.GetService<IAdPublisher>().CacheAdAtPlacement(REWARDED_VIDEO_ID);
	}

	public void OnShowBannerSelected() {
		ServicesByType.GetService<IAdPublisher>().DisplayAdAtPlacement(BANNER_ID);
	}

	public void OnShowInterstitialSelected() {
		ServicesByType.GetService<IAdPublisher>().DisplayAdAtPlacement(INTERSTITIAL_ID);
	}

	public void OnShowRewardedVideoSelected() {
		// The rewarded video call takes two string arguments, and the same placement ID is passed
		// for both.
		ServicesByType.GetService<IAdPublisher>().DisplayRewardedVideoAtPlacement(REWARDED_VIDEO_ID, REWARDED_VIDEO_ID);
	}
}
