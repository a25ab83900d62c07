// Stand-in for NGUI's UICamera: the UI event camera; each one joins `list` as it wakes. No input
// reaches it here, so the control scheme stays as set.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ControlScheme
    {
        Mouse,
        Touch,
        Controller
    }

    public static BetterList<UICamera> list = new BetterList<UICamera>();

    public static ControlScheme currentScheme = ControlScheme.Touch;

    /// <summary>The camera of the latest UI camera that woke.</summary>
    public static Camera currentCamera
    {
        get { return list.size > 0 ? list[list.size - 1].GetComponent<Camera>() : null; }
    }

    protected virtual void Awake()
    {
        list.Add(this);
    }

    protected virtual void OnDestroy()
    {
        list.Remove(this);
    }
}
