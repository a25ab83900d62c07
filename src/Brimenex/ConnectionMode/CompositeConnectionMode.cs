/*
 * The connection mode of an online client: online while every availability agrees (the backend
 * detector reports a connection, the game allows it), else offline. It asks them with every
 * internal event and with every result of the backend detector (DetectorLocator), which it asks
 * for a fresh detection when it starts.
 */
using System.Collections.Generic;
using ValleRia.Events;
using ValleRia.Network.Connectivity;

namespace Brimenex.ConnectionMode
{
	public class CompositeConnectionMode : AbstractConnectionMode
	{
		private IList<IConnectionAvailability> m_availability;

		public CompositeConnectionMode(IEventDispatcher _dispatcher, IList<IConnectionAvailability> _availability) : base(_dispatcher, Mode.Online)
		{
			m_availability = _availability != null ? _availability : new List<IConnectionAvailability>();

			IBroadcastingDetector detector = DetectorLocator.Instance.GetBackendDetector();
			if(detector != null)
			{
				detector.AddListener(this);
				detector.DetectNow();
			}
		}

		public override void notify(Event _event)
		{
			if(_event.type == "ConnectionModeChanged")
			{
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
