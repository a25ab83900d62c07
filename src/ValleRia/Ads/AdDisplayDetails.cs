/*
 * Plain data holder saying whether a network config will display an ad for a placement, with the
 * reward ID and a message explaining the outcome. All fields are public and writable, so any
 * holder can change them after construction.
 */
using System.Linq;

namespace ValleRia.Ads
{
	/// <summary>
	/// Structure for retrieving asynchronous configuration discovery from <see cref="AdPreparer"/>.
	/// </summary>
	public class AdDisplayDetails
	{
		/// <summary>
		/// Whether a particular ad network config will display or not.
		/// </summary>
		public bool WillDisplay;
		public NetworkConfigForPlacement Config;
		public string PlacementID;
		public string RewardID;
		public string Message;

		/// <summary>
		/// Initializes a new instance of the <see cref="AdDisplayDetails"/> class.
		/// </summary>
		/// <param name="_config">The particular net-work configuration.</param>
		/// <param name="_willDisplay">If set to <c>true</c> it will display.</param>
		/// <param name="_message">A message describing wether the configuration will or not display.</param>
		public AdDisplayDetails(NetworkConfigForPlacement _config, string _placementID, string _reward, bool _willDisplay, string _message = "")
		{
			Config = _config;
			PlacementID = _placementID;
			RewardID = _reward;
			WillDisplay = _willDisplay;
			Message = _message;
		}

		public string NetworkID
		{
			get
			{
				// Derived from Config on each read, and null when Config is null.
				return (Config != null) ? Config.NetworkID : null;
			}
		}

		public override string ToString()
		{
			// RewardID and the config itself are left out of this text.
			return string.Format("[AdDisplayDetails: WillDisplay={0}, Message={1}, PlacementID={2}, NetworkID={3}]", WillDisplay, Message, PlacementID, NetworkID);
		}
	}
}
