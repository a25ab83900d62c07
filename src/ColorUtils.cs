/*
 * Formats a Color32 as RRGGBBAA hex. Darkens a colour by scaling only its RGB channels by (1 -
 * percent), leaving alpha unchanged.
 */
using UnityEngine;

public static class ColorUtils
{
	public static string ToHexString(Color32 _color)
	{
		return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", _color.r, _color.g, _color.b, _color.a);
	}
	
	public static Color32 GetDarkerColor(Color32 _color, float _darkerPercent)
	{
		float multiplier = 1 - _darkerPercent;
		return new Color(multiplier * _color.r / 255f,
		                 multiplier * _color.g / 255f,
		                 multiplier * _color.b / 255f,
		                 _color.a / 255f);
	}
}
