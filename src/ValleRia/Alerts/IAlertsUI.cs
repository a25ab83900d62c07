using ValleRia.Events;

namespace ValleRia.Alerts
{
	/// <summary>
	/// Shows alerts and dispatches an AlertClosed when the user closes one.
	/// </summary>
	public interface IAlertsUI : IEventDispatcher
	{
		AlertOK ShowOKAlert(string _title, string _message, string _okBtnTxt, string _context = null);

		AlertOKCancel ShowOKCancelAlert(string _title, string _message, string _okBtnTxt, string _cancelBtnTxt, string _context = null);

		AlertYesNoCancel ShowYesNoCancelAlert(string _title, string _message, string _yesBtnTxt, string _noBtnTxt, string _cancelBtnTxt, string _context = null);
	}
}
