/*
 * Closes the panel of the given name, if one is open, and finishes at once.
 */
using UnityEngine;
using ValleRia.Actions;

public class ClosePanelByName : AbstractAction {

    private readonly string m_panelName;

    public ClosePanelByName(string _panelName) {
        m_panelName = _panelName;
    }

    protected override void ExecuteNow() {
        GameObject go = GameObject.Find(m_panelName);
        AbstractPanel panel = go != null ? go.GetComponent<AbstractPanel>() : null;
        if (panel != null) {
            panel.Close("auto");
        }
        Finish();
    }
}
