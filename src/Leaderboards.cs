/*
 * Sends the player's best score to a single leaderboard and opens the platform's leaderboard
 * screen, logging an analytics event first. The leaderboard ID comes from a lookup on the key
 * "<market name>:leaderboard_high_score", so every platform market resolves its own ID.
 */
#region STANDARD USINGS
using System;
#endregion

#region PROJECT USINGS
using ValleRia.Core;
#endregion

/// <summary>
/// Sends scores to the platform's leaderboards
/// </summary>
public class Leaderboards
{
	#region STATIC
	private const string kScore = "high_score";

	private static Leaderboards s_instance;

	public static Leaderboards Instance {
		get {
			if ( s_instance == null ) {
				s_instance = new Leaderboards ();
			}
			return s_instance;
		}
	}
	#endregion

	public void SendNewBestScore (int _bestScore)
	{
		SW.Logger.Info ("Sending leaderboard [" + GetFullID (kScore) + "] --> " + _bestScore, null);
		// Widening the score to long cannot overflow.
		SW.GameServices.Leaderboards.SubmitTo (GetFullID (kScore), (long)_bestScore);
	}

	/// <summary>
	/// Shows the game service's leaderboards screen
	/// </summary>
	public static void PresentRootOnScreen ()
	{
		U13Analytics.Instance.ShowLeaderboards (U13SocialUtils.DefaultGameServiceName);
		SW.GameServices.Leaderboards.PresentRootOnScreen ();
	}

	private string GetFullID (string _id)
	{
		return ValleRia.Vars.Vars.String (string.Format ("{0}:leaderboard_{1}", SW.CurrentPlatformMarketName, _id), null);
	}
}
