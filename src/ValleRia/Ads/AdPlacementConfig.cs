using System;

namespace ValleRia.Ads
{
	/// <summary>
	/// Display rules of a placement, as read from a serialized ad config. Built with defaults, they
	/// let every opportunity display (odds 1, no skips, delays, session minimum or per-session limit).
	/// </summary>
	public class AdPlacementConfig
	{
		public float displayOdds;
		public int initialSkips;
		public int maxPerSession;
		public int maxRetries;
		public TimeSpan initialDelay;
		public TimeSpan minDelay;
		public int minSession;
		public int skipsBetweenDisplay;

		/// <param name="_withDefaults">If <c>true</c> the rules start at the permissive defaults, else all at zero.</param>
		public AdPlacementConfig(bool _withDefaults)
		{
			initialDelay = TimeSpan.Zero;
			minDelay = TimeSpan.Zero;
			if (_withDefaults)
			{
				displayOdds = 1f;
				maxPerSession = short.MaxValue;
			}
		}

		public override string ToString()
		{
			return string.Format("[AdPlacementConfig displayOdds={0}, initialSkips={1}, maxPerSession={2}, maxRetries={3}, initialDelay={4}, minDelay={5}, minSession={6}, skipsBetweenDisplay={7}]",
				displayOdds, initialSkips, maxPerSession, maxRetries, initialDelay, minDelay, minSession, skipsBetweenDisplay);
		}
	}
}
