// Stand-in for the native popups plug-in's MobileNativeRateUs (rate, later and no buttons): Start
// shows it, which logs it and answers RATED, its first button, on the next frame.
using System;
using UnityEngine;

public class MobileNativeRateUs
{
    private readonly string m_title;
    private readonly string m_message;
    private readonly string m_rate;
    private readonly string m_later;
    private readonly string m_no;

    public event Action<MNDialogResult> OnComplete = delegate { };

    public MobileNativeRateUs(string _title, string _message, string _rate, string _later, string _no) {
        m_title = _title;
        m_message = _message;
        m_rate = _rate;
        m_later = _later;
        m_no = _no;
    }

    public void Start() {
        Debug.Log("[NativePopup] rate us \"" + m_title + "\": " + m_message + " [" + m_rate + "|" + m_later + "|" + m_no + "] -> " + m_rate);
        MNPopupAnswer.Schedule("rate us", () => OnComplete(MNDialogResult.RATED));
    }
}
