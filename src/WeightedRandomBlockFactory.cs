/*
 * Picks block shapes at random with probability proportional to per-shape weights and builds a
 * block from the chosen shape. Weights accumulate, so calling AddOdds again for a shape adds to
 * its weight rather than replacing it. Shapes without an entry weigh zero.
 */
using System.Collections.Generic;
using System.Linq;

// block factory that creates random blocks based on the frequency odds
public class WeightedRandomBlockFactory : IBlockFactory
{
	Dictionary<BlockShape, float> m_odds;

	public WeightedRandomBlockFactory()
	{
		m_odds = new Dictionary<BlockShape, float>();
	}

	public WeightedRandomBlockFactory AddOddsToAll(float _odds)
	{
		foreach(BlockShape shape in ModelConsts.AllShapes)
		{
			AddOdds(shape, _odds);
		}
		return this;
	}

	public WeightedRandomBlockFactory AddOdds(BlockShape _shape, float _odds)
	{
		float curOdds = GetOdds(_shape);
		m_odds[_shape] = curOdds + _odds;
		return this;
	}

	public WeightedRandomBlockFactory RemoveOdds(BlockShape _shape)
	{
		m_odds.Remove(_shape);
		return this;
	}

	public Block CreateNext()
	{
		return RawBlockFactory.Create(GetRandomShape());
	}

	public IDictionary<BlockShape, float> GetOddsAsPercents()
	{
		float sum = GetSum();

		return m_odds.ToDictionary(item => item.Key, item => item.Value / sum);
	}

	float GetSum()
	{
		return m_odds.ToList().ConvertAll(item => item.Value).Sum();
	}

	public BlockShape GetRandomShape()
	{

		// Draws a point in [0, total weight) and walks ModelConsts.AllShapes, adding each weight
		// until the running sum passes the point. For example, weights A 1 and B 3 give a total of
		// 4; a draw of 2.5 passes A at 1 and stops at B at 4.
		float random = (float)ModelConsts.RandomObj.NextDouble() * GetSum();

		float sum = 0f;
		IList<BlockShape> shapes = ModelConsts.AllShapes;
		for(int i = 0; i < shapes.Count; ++i)
		{
			BlockShape shape = shapes[i];
			sum += GetOdds(shape);

			if(random < sum)
			{
				return shape;
			}
		}

		// Reached when no running sum exceeds the draw, for example when every weight is zero; the
		// last shape is returned in that case.
		return shapes[shapes.Count - 1];
	}

	float GetOdds(BlockShape _shape)
	{
		float odds;
		if(m_odds.TryGetValue(_shape, out odds))
		{
			return odds;
		}
		return 0f;
	}
}
