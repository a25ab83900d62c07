/*
 * Block factory that chooses an inner factory on each call from the current game progress. The
 * entry with the highest key not above the progress is used; if no key qualifies, the initial
 * factory is used.
 */
using System.Collections.Generic;
using System.Linq;

public class EvolvingBlockFactory : IBlockFactory
{
	IBlockFactory m_initialFactory;
	IDictionary<int, IBlockFactory> m_factoriesByProgress;

	GameProgressMgr m_progressMgr;

	public EvolvingBlockFactory(GameProgressMgr _progressMgr, IBlockFactory _initialFactory, IDictionary<int, IBlockFactory> _factoryPerStep)
	{
		m_progressMgr = _progressMgr;
		m_initialFactory = _initialFactory;
		m_factoriesByProgress = _factoryPerStep;
	}

	public Block CreateNext()
	{
		IBlockFactory factory = m_initialFactory;
		//find the latest factory applicable for our progress
		foreach(KeyValuePair<int, IBlockFactory> pair in from item in m_factoriesByProgress orderby item.Key select item)
		{
			int minProgress = pair.Key;
			if(m_progressMgr.CurrentProgress >= minProgress)
			{
				factory = pair.Value;
			}
		}

		return factory.CreateNext();
	}
}
