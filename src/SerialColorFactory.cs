/*
 * Runs a list of color factories over the same block, one after another in list order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SerialColorFactory : IColorFactory {

    private IList<IColorFactory> m_factories;

	public SerialColorFactory (params IColorFactory[] _factories) : this(_factories.ToList()) { }

    public SerialColorFactory(IList<IColorFactory> _factories)
    {
        m_factories = _factories;
    }

    public Block PaintBlock(Block _block)
    {
        foreach (IColorFactory factory in m_factories)
        {
            // The return value is ignored, so each factory's changes must be made to the passed
            // block in place.
            factory.PaintBlock(_block);
        }
        return _block;
    }
}
