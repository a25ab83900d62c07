// Stand-in for the native popups plug-in's MobileNativeDialog (a question with a yes and a no
// button): logs the question and answers YES, its first button, on the next frame.
using System;
using UnityEngine;

public class MobileNativeDialog
{
    public event Action<MNDialogResult> OnComplete = delegate { };

    public MobileNativeDialog(string _title, string _message, string _yes, string _no) {
        Debug.Log("[NativePopup] dialog \"" + _title + "\": " + _message + " [" + _yes + "|" + _no + "] -> " + _yes);
        MNPopupAnswer.Schedule("dialog", () => OnComplete(MNDialogResult.YES));
    }
}
