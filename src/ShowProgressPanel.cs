/*
 * Opens the progress panel with a message (and the context it belongs to) and finishes at once; the
 * panel stays until ActionFactory.GetCloseProgressPanel closes it. Without a scene to show it in, it only logs the message.
 */
using ValleRia.Actions;
using Logger = ValleRia.Logging.Logger;

public class ShowProgressPanel : AbstractAction {
    private string m_message;
    private string m_context;

    public ShowProgressPanel(string _message, string _context = null) {
        m_message = _message;
        m_context = _context;
    }

    protected override void ExecuteNow() {
        if (ActionFactory.CanShowPanels) {
            PanelFactory.CreateProgressPanel(m_message, m_context);
        } else {
            Logger.Info("ShowProgressPanel (no scene to show it in): " + m_message);
        }
        Finish();
    }
}
