/*
 * Picks the color factory for the current game progress on every call, falling back to the initial
 * factory until the first threshold is reached.
 */
using System.Collections.Generic;
using System.Linq;

public class EvolvingColorFactory : IColorFactory {

    private IColorFactory m_initialFactory;
    private IDictionary<int, IColorFactory> m_factoriesByProgress;
    private GameProgressMgr m_progressMgr;

	public EvolvingColorFactory (GameProgressMgr _progressMgr, IColorFactory _initialFactory,
		IDictionary<int, IColorFactory> _factoryPerStep)
    {
        m_progressMgr = _progressMgr;
        m_initialFactory = _initialFactory;
		m_factoriesByProgress = _factoryPerStep;
    }

	public Block PaintBlock(Block _block)
	{
        IColorFactory factory = m_initialFactory;
        // Keys are visited in ascending order, so the last one at or below progress wins: with
        // keys 0, 5 and 10 and progress 7, the factory at 5 is used.
        foreach (KeyValuePair<int, IColorFactory> item in m_factoriesByProgress.OrderBy((item) => item.Key))
        {
            int applyFactoryAtUse = item.Key;
            if (m_progressMgr.CurrentProgress >= applyFactoryAtUse)
            {
                factory = item.Value;
            }
        }

        return factory.PaintBlock(_block);
    }
}
