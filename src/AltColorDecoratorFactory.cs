using System;
using System.Linq;

public class AltColorDecoratorFactory : IColorFactory
{
	float m_minPercent;
	float m_maxPercent;
	int m_minTiles;

	public AltColorDecoratorFactory(float _minPercent, float _maxPercent, int _minTiles)
	{
		m_minPercent = _minPercent;
		m_maxPercent = _maxPercent;
		m_minTiles = _minTiles;
	}

	public Block PaintBlock(Block _block)
	{
		TileBaseType color = TileBaseType.Empty;

		while(color == TileBaseType.Empty)
		{	
			color = ModelConsts.GetRandomColor();
		}

		double percent = m_minPercent + (m_maxPercent - m_minPercent) * ModelConsts.RandomObj.NextDouble();
		int rand = (int)Math.Round(_block.Tiles.Count * percent);

		if(rand < m_minTiles)
		{
			rand = m_minTiles;
		}

		//depending on how the linq implementation works this either destroys the ordering of the block tiles, or it's reshuffled every time it runs
		BoardTile[] randomTiles = _block.Tiles.ToList().OrderBy(item => ModelConsts.RandomObj.NextDouble()).ToList().ToArray();
		for(int i = 0; i < rand; ++i)
		{
			_block.ReplaceTile(randomTiles[i], color);
		}

		return _block;
	}
}
