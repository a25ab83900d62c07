// Stand-in for NGUI's UITable: lays its active children out in one row, each as wide as its
// widget, with `padding` around each.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public Vector2 padding = Vector2.zero;

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
                list.Add(child);
        }
        return list;
    }

    public void Reposition()
    {
        float x = 0f;
        foreach (Transform child in GetChildList())
        {
            UIWidget widget = child.GetComponent<UIWidget>();
            float width = widget != null ? widget.width : 0f;
            child.localPosition = new Vector3(x + padding.x + width * 0.5f, -padding.y, child.localPosition.z);
            x += width + padding.x * 2f;
        }
    }
}
