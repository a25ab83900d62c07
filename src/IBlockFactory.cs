/// <summary>
/// Produces blocks one at a time; each CreateNext call returns the next block.
/// </summary>
public interface IBlockFactory
{
    Block CreateNext();
}
