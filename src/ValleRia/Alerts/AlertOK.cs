namespace ValleRia.Alerts
{
	/// <summary>
	/// An alert with one button.
	/// </summary>
	public class AlertOK : Alert
	{
		private string m_okText;

		public AlertOK(string _title, string _message, string _okText, string _context)
			: base(AlertType.OK, _title, _message, _context)
		{
			m_okText = _okText;
		}

		public string OKText
		{
			get { return m_okText; }
		}
	}
}
