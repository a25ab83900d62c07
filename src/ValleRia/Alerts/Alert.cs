namespace ValleRia.Alerts
{
	/// <summary>
	/// An alert shown to the user: its type, texts and the caller's context tag.
	/// </summary>
	public abstract class Alert
	{
		private AlertType m_type;
		private string m_title;
		private string m_message;
		private string m_context;

		protected Alert(AlertType _type, string _title, string _message, string _context)
		{
			m_type = _type;
			m_title = _title;
			m_message = _message;
			m_context = _context;
		}

		public AlertType Type
		{
			get { return m_type; }
		}

		public string Title
		{
			get { return m_title; }
		}

		public string Message
		{
			get { return m_message; }
		}

		public string Context
		{
			get { return m_context; }
		}

		public override string ToString()
		{
			return string.Format("[{0}: Title={1}, Context={2}]", GetType().Name, m_title, m_context);
		}
	}
}
