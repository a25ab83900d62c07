// can be wrapped around other factories to add spin to the end result
public class RandomRotationBlockFactoryDecorator : IBlockFactory
{
	IBlockFactory m_internalFactory;

	public RandomRotationBlockFactoryDecorator(IBlockFactory _internalFactory)
	{
		m_internalFactory = _internalFactory;
	}

	public Block CreateNext()
	{
		Block block = m_internalFactory.CreateNext();
		return BlockUtils.RotateCW(block, ModelConsts.RandomObj.Next(0, 4));
	}
}
