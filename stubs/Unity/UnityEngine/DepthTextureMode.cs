// Stand-in for Unity's DepthTextureMode: which extra textures a camera renders.
using System;

namespace UnityEngine
{
    [Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
        DepthNormals = 2
    }
}
