/*
 * Builds the three alert kinds, passing each argument unchanged to the matching alert constructor,
 * which sets the alert's AlertType.
 */
namespace ValleRia.Alerts
{
	/// <summary>
	/// Creates the alert objects that alert UIs show and report on.
	/// </summary>
	public static class AlertFactory
	{
		/// <summary>
		/// The context defaults to null and is returned by the alert's Context, letting a caller
		/// tell its alerts apart in AlertClosed.
		/// </summary>
		public static AlertOK CreateOKAlert(string _title, string _message, string _okText, string _context = null)
		{
			return new AlertOK(_title, _message, _okText, _context);
		}

		public static AlertOKCancel CreateOKCancelAlert(string _title, string _message, string _okText, string _cancelText, string _context = null)
		{
			return new AlertOKCancel(_title, _message, _okText, _cancelText, _context);
		}

		public static AlertYesNoCancel CreateYesNoCancelAlert(string _title, string _message, string _yesText, string _noText, string _cancelText, string _context = null)
		{
			return new AlertYesNoCancel(_title, _message, _yesText, _noText, _cancelText, _context);
		}
	}
}
