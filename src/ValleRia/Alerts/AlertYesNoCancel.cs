namespace ValleRia.Alerts
{
	/// <summary>
	/// An alert with Yes, No and Cancel buttons.
	/// </summary>
	public class AlertYesNoCancel : Alert
	{
		private string m_cancelText;

		public AlertYesNoCancel(string _title, string _message, string _yesText, string _noText, string _cancelText, string _context)
			: base(AlertType.YesNoCancel, _title, _message, _context)
		{
			m_cancelText = _cancelText;
		}

		public string CancelText
		{
			get { return m_cancelText; }
		}
	}
}
