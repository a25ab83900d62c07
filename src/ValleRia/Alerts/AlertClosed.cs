using ValleRia.Events;

namespace ValleRia.Alerts
{
	/// <summary>
	/// Dispatched by an alert UI when the user closed an alert, with the button used.
	/// </summary>
	public class AlertClosed : Event
	{
		public const string EVENT_ID = "AlertClosed";

		private Alert m_alert;
		private AlertButtonType m_button;

		public AlertClosed(Alert _alert, AlertButtonType _button) : base(EVENT_ID)
		{
			m_alert = _alert;
			m_button = _button;
		}

		public Alert Alert
		{
			get { return m_alert; }
		}

		public AlertButtonType Button
		{
			get { return m_button; }
		}

		/// <summary>
		/// True when the alert was closed with OK or Yes.
		/// </summary>
		public bool IsAffirmative()
		{
			return m_button == AlertButtonType.OK || m_button == AlertButtonType.Yes;
		}

		public override string ToString()
		{
			return string.Format("[AlertClosed: Alert={0}, Button={1}]", m_alert, m_button);
		}
	}
}
