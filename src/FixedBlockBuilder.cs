/*
 * Fluent wrapper that collects blocks into one FixedBlockFactory. Build returns that same instance
 * rather than a copy, so blocks added after Build still reach the returned factory.
 */
using System.Collections.Generic;

// provides a convenient interface for creating a FixedBlockFactory
public class FixedBlockBuilder
{
	FixedBlockFactory m_factory;

	public FixedBlockBuilder()
	{
		m_factory = new FixedBlockFactory();
	}

	public FixedBlockBuilder Add(params Block[] _blocks)
	{
		m_factory.Add(_blocks);
		return this;
	}

	public FixedBlockBuilder Add(IList<Block> _blocks)
	{
		m_factory.Add(_blocks);
		return this;
	}

	public FixedBlockFactory Build()
	{
		return m_factory;
	}

	public int Count
	{
		get { return m_factory.Count; }
	}
}
