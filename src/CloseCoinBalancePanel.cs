/*
 * Closes the coin balance panel, if one is open, and finishes at once.
 */
using UnityEngine;
using ValleRia.Actions;

public class CloseCoinBalancePanel : AbstractAction {

    protected override void ExecuteNow() {
        GameObject go = GameObject.Find(PanelName.CoinBalance);
        CoinBalancePanel panel = go != null ? go.GetComponent<CoinBalancePanel>() : null;
        if (panel != null) {
            panel.Close("auto");
        }
        Finish();
    }
}
