/*
 * Event a detector dispatches with the outcome of one check: whether the connection is active, its
 * ConnectionStatus, the kind of result and any exception caught. Listeners match it by EVENT_ID.
 * The five-argument constructor passes the current status as the previous one too, so the two
 * differ only when the six-argument constructor is used.
 */
using System;
using ValleRia.Events;

namespace ValleRia.Network.Connectivity.Events {
	/// <summary>
	/// Denotes a connectivity result being returned from an <see cref="IConnectivityDetector"/>
	/// </summary>
	public class ConnectivityResult : Event {
		public const string EVENT_ID = "ConnectivityResult";

		private IConnectivityDetector m_detector;

		private bool m_isActive;

		private ConnectionStatus m_status;

		private ConnectionStatus m_previousStatus;

		private ConnectionResultType m_resultType;

		private Exception m_exception;

		public ConnectivityResult( IConnectivityDetector _detector, bool _connectionActive, ConnectionStatus _status, ConnectionResultType _resultType, Exception _exception = null)
			: this(_detector, _connectionActive, _status, _status, _resultType, _exception)
		{
		}

		public ConnectivityResult( IConnectivityDetector _detector, bool _connectionActive, ConnectionStatus _status, ConnectionStatus _previousStatus, ConnectionResultType _resultType, Exception _exception = null) : base(EVENT_ID)
		{
			m_detector = _detector;
			m_isActive = _connectionActive;
			m_status = _status;
			m_previousStatus = _previousStatus;
			m_resultType = _resultType;
			m_exception = _exception;
		}

		/// <summary>
		/// The only settable member, so the detector reference can be replaced after the event is
		/// built; every other value is fixed by the constructor.
		/// </summary>
		public IConnectivityDetector Detector{
			get{ return m_detector; }
			set{ m_detector = value; }
		}

		public bool ConnectionActive{ get{ return m_isActive; } }

		public ConnectionStatus Status{ get{ return m_status; } }

		public ConnectionResultType ConnectionResultType{ get{ return m_resultType; } }

		public Exception Exception{ get{ return m_exception; } }

		public override string ToString()
		{
			return string.Format("[ConnectivityResult: Active={0}, Status={1}, ConnectionResultType={2}, Exception={3}]", ConnectionActive, Status, ConnectionResultType, Exception);
		}
	}
}
