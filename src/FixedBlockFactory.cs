/*
 * Serves pre-set blocks in the order they were added, one per CreateNext call, and throws once
 * every block has been served; no method resets the counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// "factory" that creates blocks in a linear fashion, "pre-set" in advance.
public class FixedBlockFactory : IBlockFactory
{
	List<Block> m_blocks;
	int m_counter;

	public FixedBlockFactory()
	{
		m_counter = 0;
		m_blocks = new List<Block>();
	}

	public FixedBlockFactory Add(params Block[] _blocks)
	{
		m_blocks.AddRange(_blocks);
		return this;
	}

	public FixedBlockFactory Add(IList<Block> _blocks)
	{
		return Add(_blocks.ToArray());
	}

	public int Count
	{
		get { return m_blocks.Count; } 
	}

	public Block CreateNext()
	{
		if(m_counter >= m_blocks.Count)
		{
			throw new IndexOutOfRangeException("FixedBlockFactory counter is out of range. No more blocks left to return. Total served: " + m_counter);
		};

		// Returns the block at the current index and then advances. With 3 blocks, the fourth call
		// throws.
		return m_blocks[m_counter++];
	}

}
