/*
 * An abstract ad slot holding a placement ID, an ad type and an ordered list of per-network
 * configs. Subclasses decide through CanShowAd and GetNetworkConfig when an ad may show and which
 * network serves it. As an event receiver, notify sends an AdShowResult to HandleAdShow only when
 * its placement matches this ID, but sends every AdHide to HandleAdHide whatever its placement.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ValleRia.PersistentStorage;
using ValleRia.Utils.Date;
using ValleRia.Events;
using ValleRia.Ads.Events;
using ValleRia.Core;

namespace ValleRia.Ads
{
    public abstract class AdPlacement : IEventReceiver
    {
        private string m_placementID;
		private List<NetworkConfigForPlacement> m_netConfigs;

        private AdType m_adType;

		/// <summary>
		/// Checks whether an ad can be shown within this placement (at this point).
		/// </summary>
		public abstract AdAvailability CanShowAd();
        public abstract NetworkConfigForPlacement GetNetworkConfig(IAdTypeSupportProvider _provider, string _networkID = null);

        public AdPlacement(string _placeID, AdType _adType)
        {
            m_placementID = _placeID;
            m_adType = _adType;
            m_netConfigs = new List<NetworkConfigForPlacement>();
		}

		public void AddNetworkConfig(NetworkConfigForPlacement _config) {
			m_netConfigs.Add(_config);
		}

		public void AddNetworkConfig(string _networkID)
		{
			// Builds a config that refers back to this placement.
			m_netConfigs.Add(new NetworkConfigForPlacement(this, _networkID));
		}

		/// <summary>
		/// Linear search in insertion order. With duplicate network IDs the first one added wins,
		/// and the result is null when none matches. A config whose NetworkID is null throws
		/// NullReferenceException.
		/// </summary>
		public NetworkConfigForPlacement SelectNetworkConfig(string _netId) {
			foreach (var c in m_netConfigs)
            {
                if( c.NetworkID.Equals(_netId))
				    return c;
			}
			return null;
		}

		/// <summary>
		/// Gets the net configs.
		/// </summary>
		/// <value>The net configs.</value>
		public List<NetworkConfigForPlacement> AllNetConfigs{ get { return m_netConfigs; } }

		public AdType AdType { get { return m_adType; } }

		/// <summary>The net configs of the network (of any network where null) whose ad type the provider supports.</summary>
		public List<NetworkConfigForPlacement> GetSupportedConfigs(IAdTypeSupportProvider _provider, string _networkID)
		{
			return AllNetConfigs.FindAll(_config => (_networkID == null || _config.NetworkID == _networkID) && _provider.SupportsAdType(_config.NetworkID, AdType));
		}

		public virtual void HandleAdShow(AdShowResult _adShow) {}

		public virtual void HandleAdHide(AdHide _adHide) {}

		public string PlacementID { get { return m_placementID; } }

		public void notify(Event _event) {
			if (_event.type == "AdShowResult")
			{
				AdShowResult _adShow = (AdShowResult)_event;
                if (_adShow.Placement != m_placementID)
                    return;
				this.HandleAdShow(_adShow);
			} else if (_event.type == "AdHide") {
                AdHide _adHide = (AdHide)_event;
				this.HandleAdHide(_adHide);
			}
		}

		public override string ToString()
		{
			// Networks shows the number of configs, not their IDs.
			return string.Format("[AdPlacement ID={0}, AdType={1}, Networks={2}]", PlacementID, m_adType, AllNetConfigs.Count);
		}
	}
}
