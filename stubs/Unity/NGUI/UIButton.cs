// Stand-in for NGUI's UIButton: a button counts as enabled while its component is enabled. No
// input reaches it here.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public bool isEnabled
    {
        get { return enabled; }
    }
}
