/*
 * Drives one animated tile made of two NGUI sprites: a flat tile sprite that is raised by a
 * height, and a 3D sprite beneath it that stretches vertically to match. Init applies a type and a
 * height. The type picks both sprite colours from paired tables. SetHeight tweens to a new height,
 * SetHeightInstantly jumps there, and AbortAnimation removes any running tweens.
 */
using System;
using UnityEngine;

public class AnimTileView : MonoBehaviour
{
	public UISprite m_tileSprite;
	public UISprite m_3dSprite;
	private const float s_textureHeight = 6f;

	public void Init(TileBaseType _type, float _height)
	{
		SetType(_type);
		SetHeightInstantly(_height);
	}

	public void SetType(TileBaseType _type)
	{
		m_type = _type;
		if (ModelConsts.IsColor(m_type))
		{
			// Colour types start at 1, so type 1 maps to index 0. Both colour tables have four
			// entries, so the index must stay between 0 and 3.
			int colorIdx = (int)m_type - 1;
			m_tileSprite.color = NGUIMath.HexToColor(s_mainColors[colorIdx]);
			m_3dSprite.color = NGUIMath.HexToColor(s_3dColors[colorIdx]);
		}
		else
		{
			m_tileSprite.spriteName = string.Empty;
			m_3dSprite.color = NGUIMath.HexToColor(0u);
		}
	}
	
	public void SetDepth(int _depth)
	{
		GetComponent<UIWidget>().depth = _depth;
		m_tileSprite.depth = _depth;
		m_3dSprite.depth = _depth;
	}

	public void SetHeightInstantly(float _height)
	{
		m_height = _height;
		m_tileSprite.transform.localPosition = GetTilePos(m_height);
		m_3dSprite.transform.localScale = Get3DScale(m_height);
	}
	
	public void SetHeight(float _height, TimeSpan _dur, TimeSpan _delay, UITweener.Method _tween, Action _callback)
	{
		m_height = _height;
		// m_height already holds the target when the tweens start, and only the position tween
		// receives the callback.
		SceneViewUtils.MoveTo(m_tileSprite.transform, m_tileSprite.transform.localPosition, GetTilePos(m_height), _dur, _delay, _tween, _callback);
		SceneViewUtils.ScaleTo(m_3dSprite.transform, m_3dSprite.transform.localScale, Get3DScale(m_height), _dur, _delay, _tween, null);
	}

	public void AbortAnimation()
	{
		TweenPosition posTw = m_tileSprite.GetComponent<TweenPosition>();
		if (posTw != null)
		{
			Destroy(posTw);
		}

		TweenScale scaleTw = m_3dSprite.GetComponent<TweenScale>();
		if (scaleTw != null)
		{
			Destroy(scaleTw);
		}
	}

	private Vector2 GetTilePos(float _height)
	{
		return new Vector2(0, _height);
	}

	private Vector2 Get3DScale(float _height)
	{
		// With the 6-unit texture, height 0 gives scale 1 and height 6 gives (6 + 6) / 6 = 2.
		float scaleY = (_height + s_textureHeight) / s_textureHeight;
		return new Vector2(1, scaleY);
	}

	////////////////////////////////////////////
	////////////////////////////////////////////
	//                  fields

	private static uint[] s_mainColors = { 0xBA2020FF, 0xDEA726FF, 0x75CBEBFF, 0xB6CB2BFF };
	private static uint[] s_3dColors = { 0x741515FF, 0xB35A15FF, 0x2E8FCEFF, 0x6D8F16FF };
	
	private TileBaseType m_type;
	private float m_height;
}
