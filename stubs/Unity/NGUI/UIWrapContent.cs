// Stand-in for NGUI's UIWrapContent: the spacing of the items it wraps.
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
    public int itemSize = 100;
}
