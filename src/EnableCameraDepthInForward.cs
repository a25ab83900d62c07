/*
 * Asks the camera for a depth texture at start and keeps any mode that is already set.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class EnableCameraDepthInForward : MonoBehaviour {
    void Start() {
        Set();
    }

    void Set() {
        Camera c = GetComponent<Camera>();
        if (c.depthTextureMode == DepthTextureMode.None) {
            c.depthTextureMode = DepthTextureMode.Depth;
        }
    }
}
