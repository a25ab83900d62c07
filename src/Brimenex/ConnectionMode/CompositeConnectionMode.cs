/*
 * The connection mode of an online client: online while every availability agrees (the backend
 * detector reports a connection, the game allows it), else offline. It asks them with every
 * internal event and with every result of the backend detector (DetectorLocator), which it asks
 * for a fresh detection when it starts. The detector outlives the client: once Luminus.Reset has
 * replaced the client this mode was set up for, it stops following the detector, so the old
 * client stays offline (else it would sync its stored commands again, and its switches would
 * reach the game's availabilities).
 */
using System.Collections.Generic;
using ValleRia.Events;
using ValleRia.Network.Connectivity;
using Brimenex.Core;

namespace Brimenex.ConnectionMode
{
	public class CompositeConnectionMode : AbstractConnectionMode
	{
		private IList<IConnectionAvailability> m_availability;
		private IBroadcastingDetector m_detector;
		private Luminus m_client;

		public CompositeConnectionMode(IEventDispatcher _dispatcher, IList<IConnectionAvailability> _availability) : base(_dispatcher, Mode.Online)
		{
			m_availability = _availability != null ? _availability : new List<IConnectionAvailability>();

			// built while Luminus.Setup of this client runs
			m_client = Luminus.Instance;
			m_detector = DetectorLocator.Instance.GetBackendDetector();
			if(m_detector != null)
			{
				m_detector.AddListener(this);
				m_detector.DetectNow();
			}
		}

		public override void notify(Event _event)
		{
			if(_event.type == "ConnectionModeChanged")
			{
				return;
			}
			if(m_client != Luminus.Instance)
			{
				if(m_detector != null)
				{
					m_detector.RemoveListener(this);
				}
				return;
			}

			bool online = true;
			foreach(IConnectionAvailability availability in m_availability)
			{
				// Every availability sees the event, so each keeps its own state up to date.
				online = availability.ShouldSwitchToOnline(_event) && online;
			}

			Mode mode = online ? Mode.Online : Mode.Offline;
			if(mode == CurrentMode)
			{
				return;
			}
			foreach(IConnectionAvailability availability in m_availability)
			{
				if(online)
				{
					availability.OnSwitchToOnline();
				}
				else
				{
					availability.OnSwitchToOffline();
				}
			}
			SetMode(mode);
		}
	}
}
