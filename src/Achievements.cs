/*
 * Checks the player's stats against tiered achievement goals and reports the results to the
 * platform's game service, then remembers what it reported. ExamineFullStats sends the
 * current-game stats to tier checks that report percentage progress, and the all-time stats to
 * checks that either report progress or unlock an achievement once a threshold is reached. A
 * "UserStateChange" event that adds any theme resource unlocks the theme achievement. Every report
 * goes through m_progressInfo, a map from achievement ID to the last reported percentage, which is
 * saved to storage as comma-separated "id:percent" pairs. Init must run before any check, because
 * the map stays null until Init loads it.
 */
#region STANDARD USINGS
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
#endregion

#region PROJECT USINGS
using Brimenex.Core;
using ValleRia.Core;
using ValleRia.Events;
using ValleRia.Utils.String;
#endregion

/// <summary>
/// Tracks player stats against achievement goals, reports progress and remembers what was already reported
/// </summary>
public class Achievements : IEventReceiver
{
	#region STATIC
	/// <summary>
	/// Format strings filled by GetFullIDWithValue; some take a tier number counted from 1, others
	/// take the tier's own value.
	/// </summary>
	private const string kSingleBlockRemovesNLines_format = "SingleShapeRemoves{0}Lines";
	private const string kNMaxClustersOnTheBoard = "{0}MaxClustersOnTheBoard";
	private const string kRemoveTilesInSingleGame_TierN_format = "RemoveTilesSingleGame_{0}";
	private const string kRemoveTilesAllTime_Tier_format = "RemoveTilesOverall_{0}";
	private const string kLoseByCluster_format = "LoseByCluster_{0}";
	private const string kRotateBlockALotBeforePlacing = "RotatePieceManyTimesBeforePlacing";
	private const string kUnlockTheme = "UnlockATheme";
	private const string kUnlockedAchievements = "unlocked_achievements";
	/// <summary>
	/// Rotation count that MaxTimesBlockRotated must reach to unlock the rotation achievement.
	/// </summary>
	private const int TimesToRotateBlock = 10;

	/// <summary>
	/// Tile tiers are named by their position, so "RemoveTilesSingleGame_2" targets 500 tiles.
	/// </summary>
	private static IList<int> SingleGameRemovedTilesTiers = new List<int> () { 100, 500, 1500 };
	private static IList<int> AllTimeRemovedTilesTiers = new List<int> () { 500, 3000, 15000, 50000 };
	/// <summary>
	/// Line and cluster tiers are named by their value, so the 4-line tier becomes
	/// "SingleShapeRemoves4Lines".
	/// </summary>
	private static IList<int> SingleBlockRemovedLinesTiers = new List<int> () { 3, 4, 5, 6 };
	private static IList<int> MaxClustersTiers = new List<int> () { 2, 3 };
	private static IList<int> MaxLosingClusterTiers = new List<int> () { 20, 30 };

	private static Achievements s_instance;

	/// <summary>
	/// Creates the instance on first access; Init still has to be called on it separately.
	/// </summary>
	public static Achievements Instance {
		get {
			if ( s_instance == null ) {
				s_instance = new Achievements ();
			}
			return s_instance;
		}
	}
	#endregion

	#region FIELDS
	/// <summary>
	/// Holds the last reported percentage per full achievement ID, from 0 to 100; a value of 100
	/// also means already unlocked.
	/// </summary>
	private Dictionary<string, double> m_progressInfo;
	#endregion

	public void Init ()
	{
		// Registers for events before the saved progress is loaded.
		Luminus.Instance.AddListener (this);
		m_progressInfo = UnserializeProgressInfoDic ();
	}

	/// <summary>
	/// Shows the game service's achievements screen
	/// </summary>
	public static void PresentAchievementsOnScreen ()
	{
		U13Analytics.Instance.ShowAchievements ();
		SW.GameServices.Achievements.PresentAchievementsOnScreen ();
	}

	#region STATS EXAMINATION
	public void ExamineFullStats (FullPlayerStats _stats)
	{
		ExamineCurrentGameStats (_stats.CurrentGameStats);
		ExamineAllTimeStats (_stats.AllTimeStats);
	}

	private void ExamineAllTimeStats (IReadOnlyGameStats _stats)
	{
		CheckRotatedBlockAllTime (_stats);
		CheckAllTimeRemovedLines (_stats);
		CheckRemovedTilesAllTime (_stats);
		CheckClusterSizeAllTime (_stats);
		CheckLosingClusterSizeAllTime (_stats);
	}

	private void ExamineCurrentGameStats (IReadOnlyGameStats _stats)
	{
		CheckRemovedTilesInGame (_stats);
	}

	private void HandleUserStateChange (Brimenex.Events.UserStateChange _event)
	{
		// Turns every theme name into its resource name, so buying or receiving any theme counts.
		List<string> themeResources = ThemeInfoProvider.AllThemeNames.ToList ().ConvertAll<string> (U13AppConsts.GetResoureNameByThemeID);
		if ( _event.DiffState.HasAnyResource (themeResources) ) {
			UnlockAchievement (GetFullID (kUnlockTheme));
		}
	}

	private void CheckRemovedTilesInGame (IReadOnlyGameStats _stats)
	{
		// With 700 tiles removed, the tiers 100, 500 and 1500 report 100, 100 and about 46.7
		// percent.
		IList<int> tiers = SingleGameRemovedTilesTiers;
		for ( int tierIdx = 0; tierIdx < tiers.Count; tierIdx++ ) {
			string id = GetFullIDWithValue (kRemoveTilesInSingleGame_TierN_format, tierIdx + 1);
			SetAchievementProgress (id, (uint)_stats.TilesRemoved, (uint)tiers [tierIdx]);
		}
	}

	private void CheckRemovedTilesAllTime (IReadOnlyGameStats _stats)
	{
		IList<int> tiers = AllTimeRemovedTilesTiers;
		for ( int tierIdx = 0; tierIdx < tiers.Count; tierIdx++ ) {
			string id = GetFullIDWithValue (kRemoveTilesAllTime_Tier_format, tierIdx + 1);
			SetAchievementProgress (id, (uint)_stats.TilesRemoved, (uint)tiers [tierIdx]);
		}
	}

	private void CheckClusterSizeAllTime (IReadOnlyGameStats _stats)
	{
		foreach ( int tier in MaxClustersTiers ) {
			// Counts the clusters in LargestClustersAtOnce that reached the maximum size; the
			// count is recomputed for each tier.
			int fullClusters = _stats.LargestClustersAtOnce.Count (item => item.Size == ModelConsts.MAX_CLUSTER_SIZE);
			CheckUnlockAchievement (GetFullIDWithValue (kNMaxClustersOnTheBoard, tier), fullClusters, tier);
		}
	}

	private void CheckLosingClusterSizeAllTime (IReadOnlyGameStats _stats)
	{
		ClusterSize losingCluster = _stats.LargestLosingCluster;
		foreach ( int tier in MaxLosingClusterTiers ) {
			CheckUnlockAchievement (GetFullIDWithValue (kLoseByCluster_format, tier), losingCluster.Size, tier);
		}
	}

	private void CheckRotatedBlockAllTime (IReadOnlyGameStats _stats)
	{
		CheckUnlockAchievement (GetFullID (kRotateBlockALotBeforePlacing), _stats.MaxTimesBlockRotated, TimesToRotateBlock);
	}

	private void CheckAllTimeRemovedLines (IReadOnlyGameStats _stats)
	{
		// A line count that is missing from the map counts as zero times, and the target of 1
		// means a single occurrence unlocks the achievement.
		IDictionary<int, int> linesRemovedAtOnce = _stats.LinesRemovedAtOnce;
		foreach ( int lines in SingleBlockRemovedLinesTiers ) {
			int times = 0;
			if ( linesRemovedAtOnce.ContainsKey (lines) ) {
				times = linesRemovedAtOnce [lines];
			}
			CheckUnlockAchievement (GetFullIDWithValue (kSingleBlockRemovesNLines_format, lines), times, 1);
		}
	}
	#endregion

	#region REPORTING
	/// <summary>
	/// For example, 700 of 1500 gives about 46.67, and 2000 of 1500 is capped at 100.
	/// </summary>
	private double GetProgress (uint _current, uint _total)
	{
		// The cast to double keeps 700/1500 from becoming integer zero.
		double progress = 100d * ( (double)_current / _total );
		if ( progress > 100d ) {
			progress = 100d;
		}
		return progress;
	}

	private void SetAchievementProgress (string _id, uint _current, uint _total)
	{
		double progress = GetProgress (_current, _total);
		// Compares exactly with the stored value, so unchanged progress is not sent again; an ID
		// that has never been reported reads 0, so zero progress is never sent.
		if ( GetReportedProgress (_id) == progress )
			return;

		SW.GameServices.Achievements.SetProgress (_id, _current, _total);
		StoreAchievementProgress (_id, progress);

		// Once 100 has been stored, later reports of 100 return early above, so this analytics
		// call happens only once per ID.
		if ( progress >= 100d ) {
			U13Analytics.Instance.AchievementCompleted (_id);
		}
	}

	private void UnlockAchievement (string _id)
	{
		// This check shares the stored map with progress reports, so a progress achievement that
		// reached 100 also counts as unlocked.
		if ( WasAchievementUnlockedBefore (_id) )
			return;

		SWLogger.Notice ("   <color=#ffffff>UnlockAchievement: </color><color=red>" + _id + "</color>");
		SW.GameServices.Achievements.Unlock (_id);
		StoreAchievementProgress (_id, 100d);
		U13Analytics.Instance.AchievementCompleted (_id);
	}

	private void CheckUnlockAchievement (string _id, int _achievedValue, int _targetValue)
	{
		if ( _achievedValue >= _targetValue ) {
			UnlockAchievement (_id);
		}
	}

	private string GetFullID (string _id)
	{
		// Builds the key "<market name>:achievement_<id>" and resolves it through Vars.String; the
		// resolved value is what gets sent and stored.
		return ValleRia.Vars.Vars.String (string.Format ("{0}:achievement_{1}", SW.CurrentPlatformMarketName, _id), null);
	}

	private string GetFullIDWithValue (string _format, int _value)
	{
		return GetFullID (string.Format (_format, _value));
	}
	#endregion

	#region PROGRESS PERSISTENCE
	private bool WasAchievementUnlockedBefore (string _achievementID)
	{
		return GetReportedProgress (_achievementID) == 100d;
	}

	private double GetReportedProgress (string _achievementID)
	{
		double progress;
		if ( m_progressInfo.TryGetValue (_achievementID, out progress) )
			return progress;

		return 0d;
	}

	private void StoreAchievementProgress (string _achievementID, double _progressPercent)
	{
		m_progressInfo [_achievementID] = _progressPercent;
		// Serializes and writes the whole map again on every single store.
		SW.Storage.Set (kUnlockedAchievements, SerializeProgressInfoDic (m_progressInfo));
	}

	private Dictionary<string, double> UnserializeProgressInfoDic ()
	{
		// When nothing has been saved, the empty default splits into no pairs and an empty map is
		// returned.
		string serialized = SW.Storage.Get<string> (kUnlockedAchievements, string.Empty);
		List<string> pairs = StringUtils.Split (serialized, ",", StringSplitOptions.RemoveEmptyEntries).ToList ();
		if ( pairs.Count == 0 )
			return new Dictionary<string, double> ();

		List<ProgressInfo> infos = pairs.ConvertAll (pairStr => UnserializeProgressInfo (pairStr));
		// Pairs that failed to parse come back as the default struct with a null ID and are
		// dropped here.
		return infos.Where (item => item.AchievementID != null).ToDictionary (item => item.AchievementID, item => item.ProgressPercent);
	}

	private string SerializeProgressInfoDic (Dictionary<string, double> _dic)
	{
		// The invariant culture writes the decimal point as ".", for example "id:33.5", which
		// matches how the value is parsed back.
		List<string> pairs = _dic.ToList ().ConvertAll (item => item.Key + ":" + item.Value.ToString (CultureInfo.InvariantCulture));
		return StringUtils.Join (pairs, ",");
	}

	private ProgressInfo UnserializeProgressInfo (string _pairSerialized)
	{
		try {
			// parts[0] is the ID and parts[1] is the percentage; a pair without a colon or with a
			// bad number throws and is caught below.
			List<string> parts = StringUtils.Split (_pairSerialized, ":", StringSplitOptions.RemoveEmptyEntries).ToList ();
			return new ProgressInfo (parts [0], Convert.ToDouble (parts [1], CultureInfo.InvariantCulture));
		} catch ( Exception ) {
			// The default struct has a null AchievementID, which marks the pair as unreadable to
			// the caller.
			return default(ProgressInfo);
		}
	}

	private string SerializeProgressInfo (ProgressInfo _info)
	{
		return _info.AchievementID + ":" + _info.ProgressPercent.ToString (CultureInfo.InvariantCulture);
	}
	#endregion

	#region EVENT MANAGEMENT
	public void notify (ValleRia.Events.Event _event)
	{
		// Only "UserStateChange" events are handled; every other event type is ignored.
		if ( _event.type == "UserStateChange" ) {
			HandleUserStateChange (_event as Brimenex.Events.UserStateChange);
		}
	}
	#endregion

	/// <summary>
	/// Holds one parsed "id:percent" pair while the saved progress string is being read.
	/// </summary>
	private struct ProgressInfo
	{
		public string AchievementID;
		public double ProgressPercent;

		public ProgressInfo (string _achID, double _progressPercent)
		{
			AchievementID = _achID;
			ProgressPercent = _progressPercent;
		}

		public override string ToString ()
		{
			return string.Format ("[ProgressInfo ID={0}, ProgressPercent={1}]", AchievementID, ProgressPercent);
		}
	}
}
