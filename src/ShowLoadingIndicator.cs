/*
 * Puts the loading indicator over the current scene (once: it is found by name) and finishes at once.
 * Without a scene or a preloaded indicator prefab there is nothing to show.
 */
using UnityEngine;
using ValleRia.Actions;
using Logger = ValleRia.Logging.Logger;

public class ShowLoadingIndicator : AbstractAction {

    protected override void ExecuteNow() {
        if (GameObject.Find(ActionConsts.kNameLoadingIndicator) == null) {
            GameObject prefab = ResourceCache.GetGameObj(GameResourceConsts.LoadingIndicatorPrefabID);
            if (prefab != null && ActionFactory.CanShowPanels) {
                GameObject indicator = NGUITools.AddChild(SceneViewUtils.CurrentSceneParent, prefab);
                indicator.name = ActionConsts.kNameLoadingIndicator;
            } else {
                Logger.Debug("ShowLoadingIndicator: no scene or indicator prefab to show it");
            }
        }
        Finish();
    }
}
