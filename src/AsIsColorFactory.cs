/*
 * Returns each block unchanged, leaving its existing tile colors as they are.
 */
using UnityEngine;

public class AsIsColorFactory : IColorFactory {

	public AsIsColorFactory()
	{
	}

	public Block PaintBlock(Block _block) {
		return _block;
	}
}
