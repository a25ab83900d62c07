/*
 * Runs a connectivity check, then goes on through the base class's HandleSuccess when a connection
 * is active and HandleFailure otherwise.
 */
using ValleRia.Events;
using ValleRia.Logging;
using ValleRia.Network.Connectivity;
using ValleRia.Network.Connectivity.Events;

namespace ValleRia.Actions {

	public class ConnectorBasedDualAction : AbstractDualResultAction {

		private IBroadcastingDetector m_detector;

		public ConnectorBasedDualAction(IBroadcastingDetector _detector, IAction _successAction, IAction _failureAction) : base(_successAction, _failureAction) {
			m_detector = _detector;
		}

		#region implementation

		protected override void ExecuteNow () {
            // The result listener is attached before DetectNow, so a result dispatched during that
            // call is still handled.
            DispatchHelper<ConnectivityResult>.ListenOnce(m_detector, delegate (ConnectivityResult _event) {
                Logger.Info(this + "   Result: " + _event.ConnectionActive);
                if (_event.ConnectionActive)
                {
                    Logger.Info(this + " -- Will call HandleSuccess()");
                    HandleSuccess();
                } else
                {
                    Logger.Info(this + " -- Will call HandleFailure()");
                    HandleFailure();
                }
			});
			m_detector.DetectNow ();
		}

		#endregion

	}

}
