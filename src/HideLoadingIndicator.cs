/*
 * Removes the loading indicator, if one is shown, and finishes at once.
 */
using UnityEngine;
using ValleRia.Actions;

public class HideLoadingIndicator : AbstractAction {

    protected override void ExecuteNow() {
        GameObject indicator = GameObject.Find(ActionConsts.kNameLoadingIndicator);
        if (indicator != null) {
            GameObject.Destroy(indicator);
        }
        Finish();
    }
}
