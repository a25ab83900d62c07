/*
 * Shows OK, OK/Cancel and Yes/No/Cancel alerts through native dialog classes and reports each
 * dismissal as an AlertClosed event dispatched from this object. Each Show method builds the alert
 * record with AlertFactory, opens the native dialog and returns the record at once. The user's
 * choice arrives later in the dialog's OnComplete callback, where GetAlertButtonType turns the
 * native result into an AlertButtonType.
 */
using ValleRia.Events;

namespace ValleRia.Alerts
{
	public class NativeAlertsUI : EventDispatcher, IAlertsUI
	{
		public NativeAlertsUI()
		{
		}
		
		/// <summary>
		/// Returns before the user answers, so callers learn of the dismissal only through
		/// AlertClosed, which here always carries OK because the message has a single button.
		/// </summary>
		public AlertOK ShowOKAlert(string _title, string _message, string _okBtnTxt, string _context = null)
        {
            var alert = AlertFactory.CreateOKAlert(_title, _message, _okBtnTxt, _context);

            MobileNativeMessage msg = new MobileNativeMessage(_title, _message, _okBtnTxt);
            // The handler captures the alert created above, so the event carries the same object
            // the caller received.
            msg.OnComplete += () =>
            {
                DispatchEvent(new AlertClosed(alert, AlertButtonType.OK));
            };
            return alert;
        }
        public AlertOKCancel ShowOKCancelAlert(string _title, string _message, string _okBtnTxt, string _cancelBtnTxt, string _context = null)
        {
            var alert = AlertFactory.CreateOKCancelAlert(_title, _message, _okBtnTxt, _cancelBtnTxt, _context);
            MobileNativeDialog dialog = new MobileNativeDialog(_title, _message, _okBtnTxt, _cancelBtnTxt);
            dialog.OnComplete += (MNDialogResult result) =>
            {
                // OK/Cancel results go through GetAlertButtonType, so any result other than YES is
                // reported as Cancel.
                DispatchEvent(new AlertClosed(alert, GetAlertButtonType(result, alert.Type)));
            };
            return alert;
        }
        public AlertYesNoCancel ShowYesNoCancelAlert(string _title, string _message, string _yesBtnTxt, string _noBtnTxt, string _cancelBtnTxt, string _context = null)
        {
            var alert = AlertFactory.CreateYesNoCancelAlert(_title, _message, _yesBtnTxt, _noBtnTxt, _cancelBtnTxt, _context);
            MobileNativeRateUs dialog = new MobileNativeRateUs(_title, _message, _yesBtnTxt, _cancelBtnTxt, _noBtnTxt);
            dialog.Start();
            dialog.OnComplete += (MNDialogResult result) =>
            {
                DispatchEvent(new AlertClosed(alert, GetAlertButtonType(result, alert.Type)));
            };

            return alert;
        }

        /// <summary>
        /// Translates a native result using the alert type. For example, an OKCancel alert with YES
        /// gives OK, and with any other result gives Cancel. A YesNoCancel alert with RATED gives
        /// Yes, with DECLINED gives No, and with anything else gives Cancel. Unknown alert types
        /// give Unknown.
        /// </summary>
        private AlertButtonType GetAlertButtonType(MNDialogResult _result, AlertType _alertType)
        {
            switch (_alertType)
            {
                case AlertType.OK:
                    return AlertButtonType.OK;
                case AlertType.OKCancel:
                    return (_result == MNDialogResult.YES) ? AlertButtonType.OK : AlertButtonType.Cancel;
                case AlertType.YesNoCancel:
                    return (_result == MNDialogResult.RATED) ? AlertButtonType.Yes : (_result == MNDialogResult.DECLINED) ? AlertButtonType.No : AlertButtonType.Cancel;
                default:
                    return AlertButtonType.Unknown;
            }
        }
	}
}
