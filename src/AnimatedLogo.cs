/*
 * Builds a two-part tile logo, a word board and a number board, from text patterns and animates
 * them as raised tiles. Each board is drawn at its own scale, so every height meant for the word
 * board is converted for the number board by the ratio of the two scales. Animation handlers are
 * created on the first Start or Animate call and then reused. FadeIn and Undissolve reveal the
 * boards block by block. The tile colour type comes from the active theme unless one is passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValleRia.Utils.String;
using UnityEngine;
using TimeSpan = System.TimeSpan;

public class AnimatedLogo
{
	////////////////////////////////////////////
	////////////////////////////////////////////
	//                  public

	public enum AnimPolicy
	{
		WordOnly,
		NumberOnly,
		Both
	}

	private const float s_unluckyScale = 0.372f;
	private const float s_13Scale = 0.306f;

	public AnimatedLogo(Transform _parent, TileBaseType? _type = null)
	{
		TileBaseType type = _type.HasValue ? _type.Value : GetTypeForTheme(ThemeSelector.Instance.ActiveThemeName);
		
		m_unlucky = CreateBoard("Unlucky", LogoConsts.GetUnluckyPattern(), _parent, type);
		m_unlucky.SetScale(s_unluckyScale);
		m_unlucky.SetPosition(70, -40);
		
		m_13 = CreateBoard("13", LogoConsts.Get13Pattern(), _parent, type);
		m_13.SetScale(s_13Scale);
		m_13.SetPosition(0, -168);

		// Applies the default minimum height of 10 to both boards.
		SetHeight(m_minHeight);
	}

	public void SetSortingLayer(string _layer, int _order, int _depth)
	{
		m_unlucky.SetSortingLayer(_layer, _order, _depth);
		// The number board gets a depth one higher than the word board.
		m_13.SetSortingLayer(_layer, _order, _depth + 1);
	}

	public void SetHeight(float _height)
	{
		m_minHeight = _height;
		m_unlucky.SetHeight(m_minHeight);
		// Keeps the number board's tiles the same on-screen height as the word board's: for 10
		// this gives 10 × 0.372 / 0.306 ≈ 12.16.
		m_13.SetHeight(m_minHeight * s_unluckyScale / s_13Scale);
	}

	/// <summary>
	/// Handlers read these heights only when they are first created, so a change after the first
	/// Start does not reach existing animations.
	/// </summary>
	public void SetAnimationHeight(float _min, float _max)
	{
		m_minHeight = _min;
		m_maxHeight = _max;
		m_unlucky.SetHeight(m_minHeight);
		m_13.SetHeight(m_minHeight * s_unluckyScale / s_13Scale);
	}
	
	public void Start()
	{
		CheckCreateAnimHandlers();
		if (m_animPolicy == AnimPolicy.WordOnly || m_animPolicy == AnimPolicy.Both)
		{
			m_unluckyAnimHandler.Start();
		}
		if (m_animPolicy == AnimPolicy.NumberOnly || m_animPolicy == AnimPolicy.Both)
		{
			m_13AnimHandler.Start();
		}
	}

	public void Stop()
	{
		// Expects Start or Animate to have run first, since the handlers are created there.
		m_unluckyAnimHandler.Stop();
		m_13AnimHandler.Stop();
	}

	public void Destroy()
	{
		if (m_unluckyAnimHandler != null)
		{
			m_unluckyAnimHandler.Destroy();
		}
		if (m_13AnimHandler != null)
		{
			m_13AnimHandler.Destroy();
		}
	}

	public void FadeIn()
	{
		// Both boards are made invisible before fading. A 40 ms block duration and a 15 ms
		// per-block delay are then passed to each board.
		m_unlucky.MakeInvisible();
		m_13.MakeInvisible();
		TimeSpan blockDur = TimeSpan.FromMilliseconds(40);
		TimeSpan delayPerBlock = TimeSpan.FromMilliseconds(15);
		m_unlucky.FadeIn(blockDur, delayPerBlock);
		m_13.FadeIn(blockDur, delayPerBlock);
	}

	public void Undissolve()
	{
		m_unlucky.Hide();
		m_13.Hide();
		TimeSpan blockDur = TimeSpan.FromMilliseconds(15);
		m_unlucky.ShowRandomly(blockDur, 2);
		m_13.ShowRandomly(blockDur, 2);
	}

	public void Animate(AnimPolicy _policy=AnimPolicy.Both)
	{
		m_animPolicy = _policy;
		Start();
	}

	public void UpdateForTheme(string _themeName = null)
	{
		if (_themeName == null)
		{
			_themeName = ThemeSelector.Instance.ActiveThemeName;
		}
		m_unlucky.SetTileType(GetTypeForTheme(_themeName));
		m_13.SetTileType(GetTypeForTheme(_themeName));
	}

	////////////////////////////////////////////
	////////////////////////////////////////////
	//                 private

	private void CheckCreateAnimHandlers()
	{
		if (m_unluckyAnimHandler == null)
		{
			// For the word board, GetMinHeight returns m_minHeight unchanged, because the scale
			// ratio is 1.
			m_unluckyAnimHandler = new IndependentColumnBasedAnimatedBoardHandler(m_unlucky, GetMinHeight(s_unluckyScale), GetMaxHeight(s_unluckyScale), s_animDur, s_delayPerColumn, s_cycleDelay);
		}
		if (m_13AnimHandler == null)
		{
			m_13AnimHandler = new IndependentColumnBasedAnimatedBoardHandler(m_13, GetMinHeight(s_13Scale), GetMaxHeight(s_13Scale), s_animDur, s_delayPerColumn, s_cycleDelay);
		}
	}

	private float GetMinHeight(float _tileScale)
	{
		return m_minHeight * s_unluckyScale / _tileScale;
	}

	private float GetMaxHeight(float _tileScale)
	{
		return m_maxHeight * s_unluckyScale / _tileScale;
	}

	private AnimatedTileBoard CreateBoard(string _name, string _serializedContent, Transform _parent, TileBaseType _type)
	{
		// parse pattern
		List<string> parsedPattern = _serializedContent.Split( new string[]{Environment.NewLine}, StringSplitOptions.RemoveEmptyEntries ).ToList();
		if (parsedPattern[0] == Environment.NewLine)
		{
			parsedPattern.RemoveAt(0);
		}
		int rows = parsedPattern.Count;
		// The board is as wide as the longest pattern line.
		int cols = parsedPattern.ConvertAll(item => item.Length).Max();

		AnimatedTileBoard animatedTileBoard = new AnimatedTileBoard(_name, rows, cols, _parent, new ViewRect(ViewConsts.ANIM_LOGO_TILE_WIDTH, ViewConsts.ANIM_LOGO_TILE_HEIGHT));
		animatedTileBoard.SetTilePattern(GetSuitableColor(parsedPattern, _type));
		
		return animatedTileBoard;
	}

	/*
	 * Types here are the same for Int and Word logo
	 */
	private TileBaseType GetTypeForTheme(string _theme)
	{
		// A null or unlisted theme falls back to Type1.
		if (_theme == null)
			return TileBaseType.Type1;

		TileBaseType type;
		if (!m_tileTypeByTheme.TryGetValue(_theme, out type))
		{
			type = TileBaseType.Type1;
		}
		return type;
	}

	private IList<string> GetSuitableColor(List<string> _pattern, TileBaseType _type)
	{
		string selectedType = ((int) _type).ToString();
		// Every '#' becomes the type's integer value, so with a value of 3 the line '##.' becomes
		// '33.'. Lines are joined with '@' for a single Replace and then split back, so pattern
		// lines must not contain '@', since it acts as the separator.
		return string.Join("@", _pattern.ToArray()).Replace("#", selectedType).Split(new string[]{"@"}, StringSplitOptions.None).ToList();
	}

	////////////////////////////////////////////
	////////////////////////////////////////////
	//                 fields

	private static Dictionary<string, TileBaseType> m_tileTypeByTheme = new Dictionary<string, TileBaseType>
	{
		{ "Patterned1", TileBaseType.Type3 },
		{ "Embossed", TileBaseType.Type2 },
		{ "1960s", TileBaseType.Type4 },
		{ "Chocolate1", TileBaseType.Type2 },
		{ "Stripes", TileBaseType.Type2 },
		{ "FamousPaintings1", TileBaseType.Type1 },
		{ "FamousPaintings2", TileBaseType.Type2 },

	};

	private static TimeSpan s_animDur = TimeSpan.FromSeconds(0.6);
	private static TimeSpan s_delayPerColumn = TimeSpan.FromMilliseconds(40);
	private static TimeSpan s_cycleDelay = TimeSpan.FromSeconds(4);

	private float m_minHeight = 10f;
	private float m_maxHeight = 20f;
	private AnimPolicy m_animPolicy = AnimPolicy.Both;
	
	private AnimatedTileBoard m_unlucky;
	private AnimatedTileBoard m_13;

	private AbstractAnimatedBoardHandler m_unluckyAnimHandler;
	private AbstractAnimatedBoardHandler m_13AnimHandler;
}
