/*
 * Tells that a ServerError was handled (by an error handler or the Synchronizer).
 */
using ValleRia.Events;

namespace Brimenex.Events
{
	public class ErrorHandled : Event
	{
		public const string EVENT_ID = "ErrorHandled";

		private ServerError m_error;

		public ErrorHandled(ServerError _error) : base(EVENT_ID)
		{
			m_error = _error;
		}

		public ServerError Error { get { return m_error; } }
	}
}
