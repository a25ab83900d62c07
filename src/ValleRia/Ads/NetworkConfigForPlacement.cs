using System.Collections.Generic;

namespace ValleRia.Ads
{
	/// <summary>
	/// How one network serves one placement: the odds of choosing it and extra parameters (e.g. the
	/// banner position).
	/// </summary>
	public class NetworkConfigForPlacement
	{
		private AdPlacement m_placement;
		private string m_networkID;
		private float m_odds;
		private Dictionary<string, string> m_params;

		public NetworkConfigForPlacement(AdPlacement _placement, string _networkID, float _odds = 1f)
		{
			m_placement = _placement;
			m_networkID = _networkID;
			m_odds = _odds;
			m_params = new Dictionary<string, string>();
		}

		public AdPlacement Placement { get { return m_placement; } }

		public string NetworkID { get { return m_networkID; } }

		public float Odds { get { return m_odds; } }

		public void AddParam(string _key, string _value)
		{
			m_params[_key] = _value;
		}

		/// <summary>
		/// Gets a parameter, or null when it was not set.
		/// </summary>
		public string GetParam(string _key)
		{
			string value;
			return m_params.TryGetValue(_key, out value) ? value : null;
		}

		public override string ToString()
		{
			return string.Format("[NetworkConfigForPlacement Placement={0}, Network={1}, Odds={2}, Params={3}]",
				m_placement != null ? m_placement.PlacementID : null, m_networkID, m_odds, m_params.Count);
		}
	}
}
