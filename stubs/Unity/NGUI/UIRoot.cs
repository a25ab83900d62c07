// Stand-in for NGUI's UIRoot: the top of a scene's UI; each root joins `list` as it wakes.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    public int manualWidth = 720;
    public int manualHeight = 1280;
    public bool fitWidth;
    public bool fitHeight;

    protected virtual void Awake()
    {
        list.Add(this);
    }

    protected virtual void OnDestroy()
    {
        list.Remove(this);
    }
}
