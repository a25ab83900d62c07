// Stand-in for NGUI's UITexture: a widget showing a material, kept as set.
using UnityEngine;

public class UITexture : UIWidget
{
    public Material material;
}
