namespace ValleRia.Alerts
{
	/// <summary>
	/// An alert with an OK and a Cancel button.
	/// </summary>
	public class AlertOKCancel : Alert
	{
		private string m_okText;
		private string m_cancelText;

		public AlertOKCancel(string _title, string _message, string _okText, string _cancelText, string _context)
			: base(AlertType.OKCancel, _title, _message, _context)
		{
			m_okText = _okText;
			m_cancelText = _cancelText;
		}

		public string OKText
		{
			get { return m_okText; }
		}

		public string CancelText
		{
			get { return m_cancelText; }
		}
	}
}
