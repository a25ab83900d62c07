/*
 * Shows an info panel (one OK button) with a message and finishes when the user closes it, after the
 * given callback. Without a scene to show it in, it logs the message and finishes at once.
 */
using System;
using ValleRia.Actions;
using Logger = ValleRia.Logging.Logger;

public class ShowInfoPanel : AbstractAction {
    private string m_message;
    private Action<GenericPanelChoiceEvent> m_callback;

    public ShowInfoPanel(string _message, Action<GenericPanelChoiceEvent> _callback = null) {
        m_message = _message;
        m_callback = _callback;
    }

    protected override void ExecuteNow() {
        if (!ActionFactory.CanShowPanels) {
            Logger.Info("ShowInfoPanel (no scene to show it in): " + m_message);
            Finish();
            return;
        }
        PanelFactory.CreateInfoPanel(m_message, OnPanelChoice);
    }

    private void OnPanelChoice(GenericPanelChoiceEvent _event) {
        if (m_callback != null) {
            m_callback(_event);
        }
        Finish();
    }

    public override string ToString() {
        return string.Format("[ShowInfoPanel: Message={0}, State={1}]", m_message, State);
    }
}
