// Stand-in for the native popups plug-in's MobileNativeMessage (a message with an OK button): logs
// the message and is closed with OK on the next frame.
using System;
using UnityEngine;

public class MobileNativeMessage
{
    public event Action OnComplete = delegate { };

    public MobileNativeMessage(string _title, string _message, string _ok) {
        Debug.Log("[NativePopup] message \"" + _title + "\": " + _message + " [" + _ok + "] -> " + _ok);
        MNPopupAnswer.Schedule("message", () => OnComplete());
    }
}
