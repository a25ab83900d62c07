/*
 * Plain holder that bundles one detector's id, its current and last stable status each paired with
 * a duration, an exception and a StatusHistory. Every value is set in the constructor and can be
 * overwritten afterwards.
 */
using System;
using ValleRia.Utils;

namespace ValleRia.Network.Connectivity {
	/// <summary>
	/// Provides convenient structure for connectivity status duration for debug purposes
	/// </summary>
	public class ConnectivityStatusInfo {
		public ConnectivityStatusInfo(string _detectorID, Pair<ConnectionStatus, TimeSpan> _currentStatus, Pair<ConnectionStatus, TimeSpan> _lastStableStatus, Exception _exception, StatusHistory _history)
		{
			DetectorID = _detectorID;
			CurrentStatusDuration = _currentStatus;
			LastStableStatusDuration = _lastStableStatus;
			Exception = _exception;
			StatusHistory = _history;
		}

		public string DetectorID{ get; set; }

		public Pair<ConnectionStatus, TimeSpan> CurrentStatusDuration{ get; set; }

		public Pair<ConnectionStatus, TimeSpan> LastStableStatusDuration{ get; set; }

		public Exception Exception{ get; set; }

		public StatusHistory StatusHistory{ get; set; }
	}
}
