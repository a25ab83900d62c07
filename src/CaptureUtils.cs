/*
 * Runs each capture on a new GameObject carrying a Capturer, and the completion callback destroys
 * that object.
 */
using UnityEngine;
using System;

public static class CaptureUtils
{
	static Capturer s_capturer;

	public static void Capture(Camera _camera, int _width, int _height, float _cameraSize, string _filename)
	{
		Capturer capturer = new GameObject().AddComponent<Capturer>();
		s_capturer = capturer;
		s_capturer.Capture( _camera, _width, _height, _cameraSize, _filename, () => Cleanup(capturer));
	}

	static void Cleanup(Capturer _capturer)
	{
		UnityEngine.Object.Destroy(_capturer.gameObject);
		// A newer capture may have replaced the static reference, so it is cleared only if it
		// still points here.
		if( s_capturer == _capturer )
		{
			s_capturer = null;
		}
	}
}
