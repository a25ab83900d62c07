/*
 * Forwards Unity's collider mouse-down and mouse-up messages to subscribed delegates, passing the
 * configured m_name so one handler can serve several buttons.
 */
using UnityEngine;

public class GenericButton : MonoBehaviour
{
    public delegate void OnMouseDownAction(string _name);
    public delegate void OnMouseUpAction(string _name);

    public OnMouseDownAction onMouseDown;
    public OnMouseUpAction onMouseUp;

    public string m_name;

    private void OnMouseDown()
    {
        if (onMouseDown != null)
        {
            onMouseDown(m_name);
        }
    }

    private void OnMouseUp()
    {
        if (onMouseUp != null)
        {
            onMouseUp(m_name);
        }
    }
}
