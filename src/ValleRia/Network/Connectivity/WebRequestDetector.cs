/*
 * Detects connectivity with one web request: DetectNow takes a request from the factory and
 * gives it to the executor; the executor's WebRequestComplete goes to the inspector, whose verdict
 * becomes the ConnectivityResult (Online when the response passes, Offline otherwise, with the
 * request's exception if any). While a request runs, further DetectNow calls wait for its result.
 */
using System;
using ValleRia.Events;
using ValleRia.Network.Connectivity.Events;

namespace ValleRia.Network.Connectivity {
	public class WebRequestDetector : EventDispatcher, IBroadcastingDetector, IEventReceiver {
		private IWebRequestExecutor m_executor;
		private IWebResponseInspector m_inspector;
		private IWebRequestFactory m_requestFactory;

		private bool m_detecting;
		private ConnectionStatus m_status;
		private Exception m_lastException;

		public WebRequestDetector(IWebRequestExecutor _executor, IWebResponseInspector _inspector, IWebRequestFactory _requestFactory)
		{
			m_executor = _executor;
			m_inspector = _inspector;
			m_requestFactory = _requestFactory;
			m_status = ConnectionStatus.Unknown;

			m_executor.AddListener(this);
			m_inspector.AddListener(this);
		}

		public ConnectionStatus Status
		{
			get { return m_status; }
		}

		public void DetectNow()
		{
			if(m_detecting)
			{
				return;
			}
			m_detecting = true;
			m_executor.ExecuteRequest(m_requestFactory.CreateRequest());
		}

		public void notify(Event _event)
		{
			WebRequestComplete complete = _event as WebRequestComplete;
			if(complete != null)
			{
				m_lastException = complete.Exception;
				m_inspector.ValidateResponse(complete.Response);
				return;
			}

			WebResponseInspectionComplete inspection = _event as WebResponseInspectionComplete;
			if(inspection != null)
			{
				bool active = inspection.IsResponseValid();
				ConnectionStatus previous = m_status;
				m_status = active ? ConnectionStatus.Online : ConnectionStatus.Offline;
				m_detecting = false;
				DispatchEvent(new ConnectivityResult(this, active, m_status, previous, ConnectionResultType.Detected, m_lastException));
			}
		}

		public override string ToString()
		{
			return string.Format("[WebRequestDetector: Status={0}, Requests={1}]", m_status, m_requestFactory);
		}
	}
}
