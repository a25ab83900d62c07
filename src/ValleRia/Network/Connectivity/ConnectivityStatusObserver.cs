/*
 * Follows every detector registered in the DetectorLocator: for each it records the current
 * status and since when, the last stable status and since when, the last exception and the
 * history of status changes, and logs each change with that information (for debugging).
 */
using System;
using System.Collections.Generic;
using ValleRia.Events;
using ValleRia.Logging;
using ValleRia.Network.Connectivity.Events;
using ValleRia.Utils;

namespace ValleRia.Network.Connectivity {
	public class ConnectivityStatusObserver : IEventReceiver {
		/// <summary>
		/// Keyed by detector instance, so a detector registered under two IDs gets a single record,
		/// which carries the first ID seen.
		/// </summary>
		private IDictionary<IConnectivityDetector, Record> m_records;

		public ConnectivityStatusObserver(DetectorLocator _locator)
		{
			m_records = new Dictionary<IConnectivityDetector, Record>();
			// Detectors registered before construction are picked up here; later ones arrive as
			// DetectorRegistered events once the listener is added below.
			foreach(string id in _locator.RegisteredLocatorIDs)
			{
				Observe(id, _locator.GetDetector(id));
			}
			_locator.AddListener(this);
		}

		public void notify(Event _event)
		{
			if(_event is DetectorRegistered)
			{
				DetectorRegistered registered = (DetectorRegistered) _event;
				Observe(registered.RegisteredID, registered.Detector);
			}
			else if(_event is DetectorUnregistered)
			{
				DetectorUnregistered unregistered = (DetectorUnregistered) _event;
				// The listener is removed only if a record existed, so unregistering a null or
				// unobserved detector does nothing.
				if(unregistered.Detector != null && m_records.Remove(unregistered.Detector))
				{
					unregistered.Detector.RemoveListener(this);
				}
			}
			else if(_event is ConnectivityResult)
			{
				ConnectivityResult result = (ConnectivityResult) _event;
				Record record;
				// Results are matched by their Detector property, which the wrapping detectors set
				// to themselves before dispatching; results stamped with an unobserved detector
				// are ignored.
				if(result.Detector != null && m_records.TryGetValue(result.Detector, out record))
				{
					record.Update(result);
				}
			}
		}

		private void Observe(string _id, IBroadcastingDetector _detector)
		{
			if(_detector == null || m_records.ContainsKey(_detector))
			{
				return;
			}
			m_records[_detector] = new Record(_id);
			_detector.AddListener(this);
		}

		private class Record {
			public readonly string ID;
			private ConnectionStatus m_status = ConnectionStatus.Unknown;
			/// <summary>
			/// Both timestamps start at record creation, so durations before the first result
			/// measure the time since observation began.
			/// </summary>
			private DateTime m_statusSince = DateTime.UtcNow;
			private ConnectionStatus m_stableStatus = ConnectionStatus.Unknown;
			private DateTime m_stableSince = DateTime.UtcNow;
			private Exception m_exception;
			private StatusHistory m_history = new StatusHistory();

			public Record(string _id)
			{
				ID = _id;
			}

			public void Update(ConnectivityResult _result)
			{
				// Replaced by every result's exception, null included.
				m_exception = _result.Exception;
				DateTime now = DateTime.UtcNow;
				// A StableStatusChanged result updates only the stable fields; it leaves the
				// current status and the history untouched.
				if(_result.ConnectionResultType == ConnectionResultType.StableStatusChanged)
				{
					m_stableStatus = _result.Status;
					m_stableSince = now;
					Logger.Debug("Connectivity of " + ID + " is now stable: " + ToInfoString());
				}
				else if(_result.Status != m_status)
				{
					m_status = _result.Status;
					m_statusSince = now;
					m_history.Add(m_status, now);
					Logger.Debug("Connectivity of " + ID + " changed: " + ToInfoString());
				}
			}

			public ConnectivityStatusInfo ToInfo()
			{
				DateTime now = DateTime.UtcNow;
				// Durations are computed at call time, so a status set 12.5 s ago reports 12.5 s,
				// printed as "12.5s" by ToInfoString.
				return new ConnectivityStatusInfo(ID,
					new Pair<ConnectionStatus, TimeSpan>(m_status, now - m_statusSince),
					new Pair<ConnectionStatus, TimeSpan>(m_stableStatus, now - m_stableSince),
					m_exception, m_history);
			}

			private string ToInfoString()
			{
				ConnectivityStatusInfo info = ToInfo();
				return string.Format("status {0} for {1:0.0}s, stable {2} for {3:0.0}s, exception: {4}, {5}",
					info.CurrentStatusDuration.First, info.CurrentStatusDuration.Second.TotalSeconds,
					info.LastStableStatusDuration.First, info.LastStableStatusDuration.Second.TotalSeconds,
					info.Exception != null ? info.Exception.Message : "none", info.StatusHistory);
			}
		}
	}
}
