// Part of the native popups stand-in: as no user is there to press a button, a popup is answered
// with its first button on the next frame (a plug-in's popup answers after it has been shown, so
// callers add their OnComplete handlers after creating it).
using System;
using UnityEngine;

internal class MNPopupAnswer : MonoBehaviour
{
    private Action m_answer;

    public static void Schedule(string _popup, Action _answer) {
        GameObject _object = new GameObject("MNPopupAnswer " + _popup);
        DontDestroyOnLoad(_object);
        _object.AddComponent<MNPopupAnswer>().m_answer = _answer;
    }

    private void Update() {
        Action _answer = m_answer;
        m_answer = null;
        Destroy(gameObject);
        if (_answer != null) {
            _answer();
        }
    }
}
