// Stand-in for NGUI's UIAtlas: an atlas object with its material, which may point at a
// replacement atlas (a reference atlas).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public UIAtlas replacement;
    public Material spriteMaterial;
}
