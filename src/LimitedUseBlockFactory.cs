// this factory is a container for services that can be used a max number of times before getting switched out
public class LimitedUseBlockFactory : AbstractLimitedUseService<IBlockFactory>, IBlockFactory
{
	public LimitedUseBlockFactory()
	{
	}

	public new LimitedUseBlockFactory Add(IBlockFactory _service, int _limit)
	{
		base.Add(_service, _limit);
		return this;
	}

	public new LimitedUseBlockFactory Add(IBlockFactory _service)
	{
		base.Add(_service);
		return this;
	}
		
	public Block CreateNext()
	{
		return GetCurrentService().CreateNext();
	}
}
