/*
 * Paints a whole block with one color drawn by weighted chance, with weights added through chained
 * AddOdds calls and kept as a running total.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeightedRandomColorFactory : IColorFactory {

    private Dictionary<TileBaseType, float> m_odds;

    private float m_oddsSum;

	public WeightedRandomColorFactory ()
	{
        m_odds = new Dictionary<TileBaseType, float>();
        m_oddsSum = 0.0f;
	}

    public WeightedRandomColorFactory AddOdds(TileBaseType _color, float _odds)
    {
        // Adding the same color twice throws, as Dictionary.Add rejects duplicate keys.
        m_odds.Add(_color, _odds);
        m_oddsSum += _odds;
        return this;
    }

    public Block PaintBlock(Block _block)
    {
        TileBaseType color = GetRandomColor();
        _block.ReplaceAll(color);
        return _block;
    }

    private TileBaseType GetRandomColor()
    {
        // Throw random roll on odds sum
        float rollOnOdds = (float)ModelConsts.RandomObj.NextDouble() * m_oddsSum;
        float sum = 0.0f;

        IList<TileBaseType> allColors = ModelConsts.AllColors;
        // Walks AllColors in order adding weights: odds 1 and 3 with a roll of 2.5 give sums 1
        // then 4, picking the second color; zero-weight colors can never be chosen.
        for (int i = 0; i < allColors.Count; ++i)
        {
            TileBaseType color = allColors[i];
            sum += GetOdds(color);
            if (rollOnOdds < sum)
            {
                return color;
            }
        }

        // Precision error: default to last one
        return allColors[allColors.Count - 1];
    }

    private float GetOdds(TileBaseType _color)
    {
        float odds;
        return m_odds.TryGetValue(_color, out odds) ? odds : 0.0f;
    }
}
