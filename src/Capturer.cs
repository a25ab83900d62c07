/*
 * Renders one camera frame into an off-screen texture and saves it as a PNG file, with the work
 * deferred to the next LateUpdate. Capture only stores the parameters and raises a flag.
 * LateUpdate then consumes that flag once. It temporarily swaps the camera's orthographic size and
 * target texture, reads the pixels back, restores the camera, writes the file and finally calls
 * the finish callback.
 */
using System;
using System.IO;
using UnityEngine;

public class Capturer : MonoBehaviour {
    private Camera m_camera;
    private int m_width;
    private int m_height;
    private float m_cameraSize;
    private string m_filename;
    private Action m_onFinish;

    private bool m_doCapture;

    public void Capture(Camera _camera, int _width, int _height, float _cameraSize, string _filename, Action _onFinish) {
        m_camera = _camera;
        m_width = _width;
        m_height = _height;
        m_cameraSize = _cameraSize;
        m_filename = _filename;
        m_onFinish = _onFinish;

        m_doCapture = true;
    }

    private void LateUpdate() {
        if (!m_doCapture) {
            return;
        }

        // The flag is cleared before any work, so one Capture call yields at most one screenshot.
        m_doCapture = false;

        float _tmpCamSize = m_camera.orthographicSize;
        RenderTexture _rt = new RenderTexture(m_width, m_height, 24);

        m_camera.orthographicSize = m_cameraSize;
        m_camera.targetTexture = _rt;
        Texture2D _screenShot = new Texture2D(m_width, m_height, TextureFormat.RGB24, false);

        m_camera.Render();

        RenderTexture.active = _rt;
        // Restoring the size here is safe because ReadPixels copies from the already rendered
        // active texture, not from the camera.
        m_camera.orthographicSize = _tmpCamSize;
        _screenShot.ReadPixels(new Rect(0, 0, m_width, m_height), 0, 0);
        m_camera.targetTexture = null;
        RenderTexture.active = null;

        Destroy(_rt);

        byte[] _bytes = _screenShot.EncodeToPNG();
        Destroy(_screenShot);
        File.WriteAllBytes(m_filename, _bytes);

        SWLogger.Debug($"Took screenshot at: {m_filename}");

        m_onFinish();
    }
}
