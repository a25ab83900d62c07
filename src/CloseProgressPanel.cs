/*
 * Closes the progress panel, if one is open, and finishes at once.
 */
using UnityEngine;
using ValleRia.Actions;

public class CloseProgressPanel : AbstractAction {

    protected override void ExecuteNow() {
        GameObject go = GameObject.Find(PanelName.Progress);
        ProgressPanel panel = go != null ? go.GetComponent<ProgressPanel>() : null;
        if (panel != null) {
            panel.Close("auto");
        }
        Finish();
    }
}
