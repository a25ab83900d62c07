// Stand-in for NGUI's UIScrollView: the panel it scrolls, and the callback for when a move ends
// (raised by SpringPanel, as no drag happens here).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onStoppedMoving;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }
}
