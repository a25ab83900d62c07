// creates random blocks without considering the frequency odds
public class RandomBlockFactory : IBlockFactory
{
	public RandomBlockFactory()
	{
	}

	public Block CreateNext()
	{
		return RawBlockFactory.Create(ModelConsts.GetRandomBlockShape());
	}
}
