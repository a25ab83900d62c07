/*
 * Sets the progress panel's message and progress (opening the panel if needed) and finishes at once.
 * Without a scene to show it in, it only logs them.
 */
using ValleRia.Actions;
using Logger = ValleRia.Logging.Logger;

public class UpdateProgressPanel : AbstractAction {
    private string m_message;
    private float m_progress;

    public UpdateProgressPanel(string _message, float _progress) {
        m_message = _message;
        m_progress = _progress;
    }

    protected override void ExecuteNow() {
        if (ActionFactory.CanShowPanels) {
            PanelFactory.UpdateProgressPanel(m_message, m_progress);
        } else {
            Logger.Info("UpdateProgressPanel (no scene to show it in): " + m_progress + " " + m_message);
        }
        Finish();
    }
}
