using UnityEngine;
using System;

public static class CaptureUtils
{
	static Capturer s_capturer;

	public static void Capture(Camera _camera, int _width, int _height, float _cameraSize, string _filename)
	{
		s_capturer = new GameObject().AddComponent<Capturer>();
		s_capturer.Capture( _camera, _width, _height, _cameraSize, _filename, Cleanup);
	}

	static void Cleanup()
	{
		if( s_capturer != null )
		{
			UnityEngine.Object.Destroy(s_capturer.gameObject);
			s_capturer = null;
		}
	}
}
