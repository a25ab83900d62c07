/*
 * Creates, finds, hides and destroys tutorial UI: a tutorial panel loaded through PanelFactory,
 * and tutorial hand objects named from an ID through TutorialHand.GetName. Every hand lookup uses
 * GameObject.Find on that name. If an active hand already exists for an ID, creating one with that
 * ID returns the existing hand, and the other operations do nothing when no hand is found.
 */
using System;
using UnityEngine;

using ValleRia.Unity;

public static class TutorialFactory {
    public static TutorialPanel CreateTutorialPanel(string _sectionID, Action<string> _onClose = null, Action<string> _onDestroy = null) {
        var _panel = PanelFactory.LoadAndCreatePanel<TutorialPanel>("TutorialPanel");
        _panel.Init(_sectionID, _onClose, _onDestroy);
        return _panel;
    }

    /// <summary>
    /// An existing hand is returned even when it sits under a different parent than _parent.
    /// </summary>
    public static TutorialHand CreateTutorialHand(Transform _parent, string _id = "default") {
        var _hand = GetTutorialHand(_id);
        if (_hand != null) {
            return _hand;
        }

        var _handGO = NGUITools.AddChild(_parent.gameObject, ResourceCache.GetGameObj("prefab:tutorial_hand"));
        _hand = _handGO.GetComponent<TutorialHand>();
        _handGO.name = TutorialHand.GetName(_id);
        return _hand;
    }

    public static void DestroyTutorialHand(string _name = "default") {
        var _go = GameObject.Find(TutorialHand.GetName(_name));
        if (_go == null) {
            return;
        }

        var _handObj = _go.GetComponent<TutorialHand>();
        _handObj.Destroy();
    }

    /// <summary>
    /// Destroys the hand only after its fade of the given duration finishes.
    /// </summary>
    public static void HideAndDestroyTutorialHand(TimeSpan _dur, string _name = "default") {
        var _go = GameObject.Find(TutorialHand.GetName(_name));
        if (_go == null) {
            return;
        }

        var _handObj = _go.GetComponent<TutorialHand>();
        _handObj.FadeOut((float) _dur.TotalSeconds, () => {
            _handObj.Destroy();
        });
    }

    public static void HideTutorialHand(string _name = "default") {
        var _go = GameObject.Find(TutorialHand.GetName(_name));
        if (_go == null) {
            return;
        }

        var _handObj = _go.GetComponent<TutorialHand>();
        // Fades over a fixed 2 seconds and leaves the object in place without destroying it.
        _handObj.FadeOut(2.0f, null);
    }

    public static TutorialHand GetTutorialHand(string _name = "default") {
        var _go = GameObject.Find(TutorialHand.GetName(_name));
        if (_go == null) {
            return null;
        }
        return _go.GetComponent<TutorialHand>();
    }
}
